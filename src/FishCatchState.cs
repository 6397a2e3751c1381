/*
 * Holds a caught fish at the player. Enter sets the mass and a slow swim animation, then raises
 * OnEnter. Execute pins the line end to the player's fish joiner on every tick. Exit raises OnExit
 * and shows the hook and lure again.
 */
using System;
using UFS2.Gameplay;
using UnityEngine;

public class FishCatchState : IState {
   public static event Action OnEnter;
   public static event Action OnExit;
   private FishEntity entity;
   private LODGroup lod;

   public FishCatchState(FishEntity entity) {
       this.entity = entity;
   }

   public void Enter() {
       lod = entity.GetComponentInChildren<LODGroup>();
       entity.Physics.Rbody.mass = 1f;
       entity.SetAnimatorFloat("speed", 0.3f);
       OnEnter?.Invoke();
   }

   public void Execute() {
       var activeFishingLine = FScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine;
       var player = FScriptsHandler.Instance.m_PlayerMain;

       // This is set on every tick so the line end follows the joiner as the player moves.
       activeFishingLine.currentLineHandler.EndLineRigidbody.transform.position = player.FullBodyAvatar.LineJoinerFish.position;
       lod.ForceLOD(0);

       activeFishingLine.currentLineHandler.ObiLineOut = 2;

       // The hook and lure stay visible only while the fish weighs under 1.
       if (entity.Weight < 1.0f) {
           entity.rod?.currentHook?.ShowRenderer();
           entity.rod?.currentLure?.ShowRenderer();
       }
       else {
           entity.rod?.currentHook?.HideRenderer();
           entity.rod?.currentLure?.HideRenderer();
       }
   }

   public void Exit() {
       OnExit?.Invoke();

       entity.SetAnimatorFloat("speed", 0);

       var rod = entity.rod;
       // Falls back to the player's current rod when the fish has none.
       if (rod == null) {
           rod = FScriptsHandler.Instance.m_PlayerMain.currentRod;
       }

       rod?.currentHook?.ShowRenderer();
       rod?.currentLure?.ShowRenderer();
   }
}
