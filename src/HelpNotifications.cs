/*
 * Shows a localized help hint chosen from the current rod's state, and picks it again on every
 * physics step. The index selects a key in contentStageLanguageKey, so that array needs entries
 * for every index used, 0 through 6.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpNotifications : MonoBehaviour {
    public Text textContent;
    public string[] contentStageLanguageKey;

    Image bgImage;
    int currentIndexOfContent;

    void Start() {
        bgImage = GetComponent<Image>();
    }

    /// <summary>
    /// Later checks override earlier ones, so the priority is 5, 4, 3, then 2 or 6, then 1. For
    /// example, a lure in water with 12 units of line out and no fish gives 2. With no rod the
    /// index is not reset, so the previous hint stays; it starts at 0.
    /// </summary>
    void FixedUpdate() {

        if (FScriptsHandler.Instance.m_PlayerMain.currentRod) {
            currentIndexOfContent = 1;
            if (FScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.currentLineHandler) {
                if (FScriptsHandler.Instance.m_PlayerMain.currentRod.LureHookWaterDisplacement) {
                    if (FScriptsHandler.Instance.m_PlayerMain.currentRod.LureHookWaterDisplacement.IsInWater &&
                            FScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 5) {
                        currentIndexOfContent = 2;
                    }
                }
                else {
                    currentIndexOfContent = 6; 
                }
                if (FScriptsHandler.Instance.m_PlayerMain.currentRod.takeFish) {
                    currentIndexOfContent = 3;     
                }
                if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentFish && FScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.currentLineHandler.PhisicsLineOut == 0) {
                    currentIndexOfContent = 4;
                }
                if (FScriptsHandler.Instance.m_PlayerMain.currentRod.currentFish && FScriptsHandler.Instance.m_PlayerMain.currentRod.currentFish.isGetFish) {
                    currentIndexOfContent = 5;       
                }
            }

        }

        ShowHideContent(currentIndexOfContent);
    }

    /// <summary>
    /// -1 hides both the text and its background. Any other index shows them with the translated
    /// text.
    /// </summary>
    void ShowHideContent(int index = -1) {
        if (index == -1) {
            textContent.enabled = false;
            bgImage.enabled = false;
        }
        else {
            textContent.enabled = true;
            bgImage.enabled = true;
            textContent.text = LanguageManager.Instance.GetText(contentStageLanguageKey[index]);
        }
    }
}
