/*
 * Idle state for multiplayer fish. Enter stops movement, enables the AI, clears bait references
 * and raises the static OnEnter with this fish, and Exit raises OnExit.
 */
using UFS2.Gameplay;
using UnityEngine;

public class FishMultiplayerIdleState : IState
{
    FishEntity entity;

    MultiplayerFishSpawner.NetworkedFish networkedFish;

    public static event System.Action<FishEntity> OnEnter;
    public static event System.Action<FishEntity> OnExit;

    UFS2.ScriptableObjects.FishData _Data => entity.Data;

    public FishMultiplayerIdleState(FishEntity entity)
    {
        this.entity = entity;
        this.networkedFish = MultiplayerFishSpawner.GetNetworkedFish(entity);
    }

    public void Enter()
    {
        entity.SetAnimatorFloat("speed", 0f);

        entity.SetAIEnabled(true);
        entity.MoveSpeed = 0f;
        entity.ResetBaitRefferences();
        
        OnEnter?.Invoke(entity);
    }

    public void Execute()
    {
        entity.Physics.GravityScaleDown();
        // Every frame, the target follows networkedTarget while MultiplayerFishSpawner.IsSlave is
        // true; otherwise it is cleared.
        if (MultiplayerFishSpawner.IsSlave)
        {
            entity.Target = entity.networkedTarget;
        }
        else
        {
            entity.Target = null;
        }
    }

    public void Exit()
    {
        OnExit?.Invoke(entity);
    }
}
