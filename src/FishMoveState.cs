/*
 * Wandering swim. Enter picks a random waypoint through the entity and a start speed, then
 * subscribes to the physics water events, which Exit unsubscribes. Once 1.25 s have passed since
 * Enter, each frame eases speed toward normalSpeed (Data.MoveSpeed clamped to 0.1–1.5) at 1 unit
 * per second, and the animator speed follows.
 */
using UFS2.Gameplay;
using UnityEngine;

public class FishMoveState : IState
{
    FishEntity entity;

    Vector3 targetDir;

    bool isFastMove;
    bool isScarredTimer;
    bool isAttractedTimer;
    float startSpeed;
    float enterTime;

    float normalSpeed => Mathf.Clamp(entity.Data.MoveSpeed, 0.1f, 1.5f);
    float maxSpeedTime = 1.25f;

    public FishMoveState(FishEntity entity)
    {
        this.entity = entity;
    }
    public void Enter()
    {
        enterTime = Time.time;
        isFastMove = Random.Range(0f, 100f) > 0.25f;
        entity.SetRandomWaypoint(entity.MoveSpeed);

        bool isFar = Vector3.Distance(entity.Target.position, entity.transform.position) < 3f;
        float move_speed = Mathf.Lerp(entity.Data.MoveSpeed, entity.Data.MoveMaxSpeed, Random.Range(0.25f, 0.5f));

        // startSpeed uses move_speed, a random 25–50% of the way from MoveSpeed to MoveMaxSpeed,
        // only when isFastMove holds and the target is within 3 units.
        startSpeed = isFastMove & isFar ? move_speed : normalSpeed;

        entity.MoveSpeed = startSpeed;
        entity.SetAnimatorFloat("speed", entity.GetMoveSpeedAnimation());
                
        entity.Physics.OnExitWater += Physics_OnExitWater;
        entity.Physics.OnEnterWater += Physics_OnEnterWater;
        entity.ResetBaitRefferences();

    }

    public void Execute()
    {
        if(enterTime + maxSpeedTime < Time.time)
        {
            entity.MoveSpeed = Mathf.MoveTowards(entity.MoveSpeed, normalSpeed, Time.deltaTime);
        }
        entity.SetAnimatorFloat("speed", entity.GetMoveSpeedAnimation());
    }

    public void Exit()
    {
        entity.Physics.OnExitWater -= Physics_OnExitWater;
        entity.Physics.OnEnterWater -= Physics_OnEnterWater;
    }

    private void Physics_OnEnterWater()
    {
        entity.SetRandomWaypoint(entity.MoveSpeed);
        entity.MoveSpeed = startSpeed;
    }

    /// <summary>
    /// Leaving the water saves the current speed and stops the fish; re-entering restores the saved
    /// speed.
    /// </summary>
    private void Physics_OnExitWater()
    {
        entity.SetRandomWaypoint(entity.MoveSpeed);
        startSpeed = entity.MoveSpeed;
        entity.MoveSpeed = 0f;
    }
}
