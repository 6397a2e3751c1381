/*
 * Enter, Execute and Exit are empty, so this state changes nothing for the fish.
 */
using UFS2.Gameplay;
using UnityEngine;

public class FishEatBaitState : IState {
   private FishEntity entity;

   public FishEatBaitState(FishEntity entity) {
       this.entity = entity;
   }

   public void Enter() {
   }

   public void Execute() {
   }

   public void Exit() {
   }
}
