namespace UFS2.Gameplay
{
    /// <summary>
    /// The states of a fish's FishFSM. The Multiplayer states are used only online.
    /// </summary>
    public enum FishState
    {
        Idle,
        MoveToWaypoint,
        Atack,
        Fight,
        Interest,
        Catched,
        BaitEat,
        Dash,
        Stun,
        MultiplayerIdle,
        MultiplayerMoveToWaypoint,
        MultiplayerHide
    }
}
