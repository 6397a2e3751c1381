/*
 * Parks a networked fish out of play. Enter stops animation and AI, makes the body kinematic with
 * zero velocity and moves it to (0, 1000, 0). Exit makes it dynamic again and places it at the
 * networked fish's stored position.
 */
using UFS2.Gameplay;
using UnityEngine;

public class FishMultiplayerHideState : IState
{
    FishEntity entity;

    MultiplayerFishSpawner.NetworkedFish networkedFish;

    public FishMultiplayerHideState(FishEntity entity)
    {
        this.entity = entity;
        this.networkedFish = MultiplayerFishSpawner.GetNetworkedFish(entity);
    }

    public void Enter()
    {
        entity.SetAnimatorFloat("speed", 0f);

        entity.SetAIEnabled(false);
        entity.Physics.Rbody.isKinematic = true;
        entity.Physics.Rbody.velocity = Vector3.zero;

        entity.transform.position = new Vector3(0f, 1000f, 0f);

        entity.ResetBaitRefferences();
    }

    public void Execute()
    {   
    }

    public void Exit()
    {
        entity.Physics.Rbody.isKinematic = false;
        entity.transform.position = networkedFish.position;
    }
}
