namespace UFS2.ScriptableObjects
{
    /// <summary>
    /// The water layer of a species' start point and of each baked target point.
    /// </summary>
    public enum FishDeepType
    {
        Overall,
        Bottom,
        Surface
    }
}
