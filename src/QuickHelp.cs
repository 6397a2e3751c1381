/*
 * Shows a context help panel whose localized text depends on the current fishing stage. Update
 * samples the quick-help input, and FixedUpdate either hides the panel or derives a stage index
 * from the player's rod, lure or hook, and fish. It reloads the text only when that index changes.
 * Hiding resets the remembered index, so the next show always reloads.
 */
using UFS2.Gameplay;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class QuickHelp : MonoBehaviour {

    public GameObject content;
    public Text contentText;

    /// <summary>
    /// -1 matches no stage, so the first stage shown always loads its text.
    /// </summary>
    int currentContentIndex = -1;
    bool isViewContent = false;
    /// <summary>
    /// When a gamepad is present at start the whole object is deactivated, so its updates stop.
    /// </summary>
    void Start() {
        if (Gamepad.current != null) {
            gameObject.SetActive(false);
        }

    }

    void Update() {
        isViewContent = InputManager.quickHelp;


    }


     void FixedUpdate() {
        if (!isViewContent) {
            if (content.activeSelf) {
                currentContentIndex = -1;
                content.SetActive(false);
            }
            return;
        }

        // Stage 0 remains when there is no rod, or when the rod has no lure, no hook and no fish.
        int index = 0;

        // The lure is checked before the hook, so the hook branch only runs without a lure. More
        // than 0.1 above the water level gives stage 1. Otherwise the underwater camera picks 5
        // over 2. For example, a lure at y 0.3 over water at 0 gives 1.
        if (FScriptsHandler.Instance.m_PlayerMain.currentRod) {
            if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure) {

                float waterHeight;
                GameWaterSystem.FindWaterLevelAtLocation(FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure.transform.position, out waterHeight);
                if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure.transform.position.y > waterHeight + 0.1f) {
                    index = 1;
                    // ABOVE WATER
                }
                else if (FScriptsHandler.Instance.m_PlayerMain.underWaterCamera) {
                    // UNDER WATER
                    index = 5;
                } else {
                    index = 2;
                    // INWATER
                }
            } else if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentHook) {
                float waterHeight;
                GameWaterSystem.FindWaterLevelAtLocation(FScriptsHandler.Instance.m_PlayerMain.currentRod.currentHook.transform.position, out waterHeight);
                if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentHook.transform.position.y > waterHeight + 0.1f) {
                    // ABOVE WATER
                    index = 1;
                }
                else if (FScriptsHandler.Instance.m_PlayerMain.underWaterCamera) {
                    // UNDER WATER
                    index = 5;
                } else {
                    // INWATER
                    index = 2;
                }
            }

            // These checks override the position stage: any current fish gives 3, and a fish with
            // isGetFish gives 4.
            if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentFish) {
                // HOOK
                index = 3;
            }

            if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentFish && FScriptsHandler.Instance.m_PlayerMain.currentRod.currentFish.isGetFish) {
                // KEPPER
                index = 4;
            }
        }

        if (index != currentContentIndex) {
            ShowContent(index);
        }
    }

    private void ShowContent(int index) {
        content.SetActive(true);
        // The key is built from the index, so stage 3 reads QUICK_HELP_STAGE_3. contentText must
        // carry a LocalizationUIText component.
        contentText.GetComponent<LocalizationUIText>().SetKey("QUICK_HELP_STAGE_" + index);
        currentContentIndex = index;
    }


}
