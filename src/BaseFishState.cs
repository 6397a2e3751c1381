/*
 * Abstract state that keeps the fish it drives; subclasses supply Enter, Execute and Exit.
 */
using UFS2.Gameplay;
using UnityEngine;

public abstract class BaseFishState : IState {
   protected FishEntity fish;

   public BaseFishState(FishEntity fish) {
       this.fish = fish;
   }
   public abstract void Enter();

   public abstract void Execute();

   public abstract void Exit();
}
