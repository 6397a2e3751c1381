/*
 * Layer names kept as shared static read-only strings; the empty constructor holds no state.
 */
namespace UFS2.Definitions
{
    public class Layers
    {
        public Layers()
        {
        }

        public static readonly string WaterObject       = "WaterObject";
        public static readonly string Fish              = "Fish";
        public static readonly string BaitLure          = "BaitLure";
    }

}
