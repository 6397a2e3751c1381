/*
 * Rest state: Enter stops the swim animation, enables the AI and clears bait references. Each
 * frame only GravityScaleDown is called, and Exit does nothing.
 */
using UFS2.Gameplay;
using UFS2.ScriptableObjects;
using UnityEngine;

public class FishIdleState : IState
{
    FishEntity entity;

    Vector2 randomTime = new Vector2(1f, 3f);

    float stateLenghthTime;

    FishData _Data => entity.Data;
    Transform _Target;

    public FishIdleState(FishEntity entity)
    {
        this.entity = entity;
    }
    public void Enter()
    {
        entity.SetAnimatorFloat("speed", 0f);

        entity.SetAIEnabled(true);
        entity.ResetBaitRefferences();
    } 

    public void Execute()
    {
        entity.Physics.GravityScaleDown();
    }

    public void Exit()
    {
        
    }
}
