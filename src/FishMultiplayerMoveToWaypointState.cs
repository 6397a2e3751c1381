using UFS2.Gameplay;
using UnityEngine;

/// <summary>
/// Online wandering. The master picks a random waypoint in the fish's area, as FishMoveState does,
/// and its position reaches the other clients through MultiplayerFishSpawner. The other clients
/// swim the fish to the networked target.
/// </summary>
public class FishMultiplayerMoveToWaypointState : IState
{
    FishEntity entity;

    /// <summary>
    /// Data.MoveSpeed limited to 0.1 to 1.5, as in FishMoveState.
    /// </summary>
    float normalSpeed => Mathf.Clamp(entity.Data.MoveSpeed, 0.1f, 1.5f);

    public FishMultiplayerMoveToWaypointState(FishEntity entity)
    {
        this.entity = entity;
    }

    public void Enter()
    {
        entity.SetAIEnabled(true);
        entity.ResetBaitRefferences();

        if (MultiplayerFishSpawner.IsMaster)
        {
            entity.SetRandomWaypoint(normalSpeed);
        }
        else
        {
            entity.Target = entity.networkedTarget;
            entity.MoveSpeed = normalSpeed;
        }

        entity.SetAnimatorFloat("speed", entity.GetMoveSpeedAnimation());
    }

    public void Execute()
    {
        // The networked target moves with every update from the master, so clients keep following it.
        if (!MultiplayerFishSpawner.IsMaster)
        {
            entity.Target = entity.networkedTarget;
        }
        entity.SetAnimatorFloat("speed", entity.GetMoveSpeedAnimation());
    }

    public void Exit()
    {
    }
}
