using UFS2.Gameplay;
using UnityEngine;

public class FishInterestState : IState
{
    FishEntity entity;

    public FishInterestState(FishEntity entity)
    {
        this.entity = entity;
    }
    public void Enter()
    {

    }

    /// <summary>
    /// Pushes toward Target each frame. Past 3 units from Target, attraction is lost.
    /// Target must be set.
    /// </summary>
    public void Execute()
    {
        Vector3 dir = (entity.Target.position - entity.transform.position);

        entity.Physics.MoveInDirection(dir, entity.Data.MoveSpeed, entity.Data.RotateSpeed, Time.deltaTime, ForceMode.VelocityChange);

        if (Vector3.Distance(entity.transform.position, entity.Target.position) > 3f)
        {
            entity.LostAttract();
        }
    }

    public void Exit()
    {
        
    }
}
