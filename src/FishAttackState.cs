/*
 * Steers a fish onto its lure target. Enter copies the lure target into the fish's target, marks
 * the fish as attacking and picks a move speed by whether the target carries a hook or a lure.
 * Execute flags the fish once it is close enough. Exit stamps the catch time, clears the attack
 * flags and restores the default steering settings.
 */
using System;
using UFS2.Gameplay;
using UFS2.ScriptableObjects;
using UnityEngine;

public class FishAttackState : IState {
   public static event Action OnStart;
   private FishEntity entity;
   private Vector3 targetDir;
   private float minDistance = float.PositiveInfinity;
   private bool isBait;
   private bool isLure;
   private bool isEatingBait;
   private float animSpeed;

   public FishAttackState(FishEntity entity) {
       this.entity = entity;
   }

   public void Enter() {
       // With no lure target, nothing is set, so the bait and lure flags keep their earlier
       // values.
       if (entity.LureTarget == null) return;

       isBait = false;
       isLure = false;

       minDistance = float.PositiveInfinity;

       entity.Target = entity.LureTarget;
       entity.SetCurrentFishInAttack();

       if (entity.LureTarget.TryGetComponent(out FHook hook)) {
           // On a hooked bait, passive kinds swim at top speed while the others use their normal
           // speed.
           bool isPassive = entity.Data.BehaviourType == FishBehaviourType.Passive || entity.Data.BehaviourType == FishBehaviourType.PassivePredator;
           entity.MoveSpeed = isPassive ? entity.Data.MoveMaxSpeed : entity.Data.MoveSpeed;
           isBait = true;
       }
       else if (entity.LureTarget.TryGetComponent(out FLure lure)) {
           entity.MoveSpeed = entity.Data.MoveMaxSpeed;
           isLure = true;
       }
   }

   public void Execute() {
       if (entity.LureTarget == null) return;

       // The reach threshold grows with speed so a fast fish cannot pass it in one step. For
       // example, 10 m/s at a 0.02 s step gives 0.32, and it never drops below 0.2.
       float minDistance = Mathf.Max(0.2f, entity.Physics.Rbody.velocity.magnitude * Time.deltaTime * 1.6f);
       float distance2 = Vector3.Distance(entity.JointAnchor.position, entity.LureTarget.position);
       float distance = Vector3.Distance(entity.transform.position, entity.LureTarget.position);

       float localDistanceToLure = Mathf.Min(distance2, distance);
       // Surface avoidance is switched off within 2 units so the fish can reach a lure near the
       // surface.
       entity.AI.SurfacePushAway = localDistanceToLure > 2;
       entity.AI.KeepDirectionDuration = 0.2f;

       if (localDistanceToLure <= minDistance) {
           entity.IsInDistanceToLure = true;
           Debug.Log("FISH "+entity.name + " DISTANCE REACHED");
       }
       entity.SetAnimatorFloat("speed", entity.GetMoveSpeedAnimation());
   }

   public void Exit() {
       entity.LastCatchTime = Time.time;
       entity.IsInDistanceToLure = false;
       entity.ResetCurrentFishInAttack();

       entity.AI.SurfacePushAway = true;
       entity.AI.BottomPushAway = true;
       entity.AI.KeepDirectionDuration = 2f;
   }
}
