/*
 * While the crouch key is held, it marks the collider as crouching, turns its collision checks off
 * and resets it each frame; on the frame the key is released it restores both and resets once
 * more.
 */
using UnityEngine;

public class CrouchDetection : MonoBehaviour {
   [Tooltip("The crouch key you are using.")] public string CrouchKeyIdentifier = "c";
   public RealWaterCollider Collider;


    // Update is called once per frame
    void Update() {
      if (Input.GetKey(CrouchKeyIdentifier)) {
         Collider.SetCrouching(true);
         Collider.SetCheckCollisions(false);
         Collider.Reset();
      }
      if (Input.GetKeyUp(CrouchKeyIdentifier)) {
         Collider.SetCrouching(false);
         Collider.SetCheckCollisions(true);
         Collider.Reset();
      }
    }
}
