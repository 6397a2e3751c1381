/*
 * Tag names as shared static read-only strings; instances hold nothing.
 */
namespace UFS2.Definitions
{
    public class Tags
    {
        public Tags()
        {
        }

        public static readonly string BaitLure       = "BaitLure";
        public static readonly string FishTarget     = "FishTarget";
    }


}
