namespace UFS2.ScriptableObjects
{
    /// <summary>
    /// How a species behaves: it picks the depth of its waypoints (FishTargetArea.GetRandomTarget)
    /// and how it takes a bait (FishAttackState, FishFightState).
    /// </summary>
    public enum FishBehaviourType
    {
        Normal,
        Passive,
        PassivePredator,
        ActivePredator,
        Aggressive,
        Deep
    }
}
