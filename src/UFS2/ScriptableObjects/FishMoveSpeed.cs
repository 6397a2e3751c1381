namespace UFS2.ScriptableObjects
{
    /// <summary>
    /// FishData.MoveSpeedType. No code reads a member of it: the speeds themselves are
    /// FishData.MoveSpeed and MoveMaxSpeed.
    /// </summary>
    public enum FishMoveSpeed
    {
    }
}
