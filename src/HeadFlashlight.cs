/*
 * Aims a head-mounted light each frame. In first-person view the light copies the current camera's
 * local rotation, and in third-person view it returns to the local rotation it had at Start. The
 * player reference comes from the ScriptsHandler singleton on enable and is fetched again in
 * Update while it is still missing.
 */
using UnityEngine;

public class HeadFlashlight : MonoBehaviour {
    
    public Light light;
    private PlayerMain mPlayer;

    Vector3 lightStartRotation;
    
    // Start is called before the first frame update
    void Start() {
        // Saved once, so third-person view always falls back to the light's rotation from the
        // first frame.
        lightStartRotation = light.transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update() {
        if (ScriptsHandler.Instance) {
            if (mPlayer) {
                switch (mPlayer.m_CameraTypeView) {
                    case PlayerMain.CameraTypeView.FirstPerson:
                    light.transform.localEulerAngles = mPlayer.currentCameraView.transform.localEulerAngles;
                    break;

                    case PlayerMain.CameraTypeView.ThirdPerson:
                    light.transform.localEulerAngles = lightStartRotation;
                    break;

                    default:
                    break;
                }
            }
            else {
                // Retries each frame while the singleton exists, so the light starts following the
                // camera once the player is registered.
                if (!mPlayer) {
                    mPlayer = ScriptsHandler.Instance.m_PlayerMain;
                }
            }
        }
    }

    void OnEnable() {
        if (ScriptsHandler.Instance) {
            mPlayer = ScriptsHandler.Instance.m_PlayerMain;
        }
    }
}
