using UnityEngine;

public class FPSCapper : MonoBehaviour {
   /// <summary>
   /// The range only limits the inspector slider.
   /// </summary>
   [Range(60, 240)] public int FramerateCap = 60;
   public bool UnlockFPS;
   [Tooltip("Set to true to change Framerate Cap during runtime.")] public bool Reset;
   // Start is called before the first frame update
    void Start() {
      if (UnlockFPS) {
         Application.targetFrameRate = 0;
      }
      else {
         Application.targetFrameRate = FramerateCap;
      }
    }

    // Update is called once per frame
    void Update() {
      if (Reset) {
         if (UnlockFPS) {
            Application.targetFrameRate = 0;
         }
         else {
            Application.targetFrameRate = FramerateCap;
         }
      }
      // Cleared every frame, so ticking Reset applies the current settings once.
      Reset = false;
    }
}
