/*
 * Draws a segmented line tension bar during a fish fight in the realistic game mode. Outside that
 * mode the object is disabled at start. Otherwise FixedUpdate hides the bar unless the setting is
 * on and a rod and an unlanded fish exist. It then eases a smoothed ratio of tension to line
 * strength and lights that many boxes on both sides.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameManager;

public class RealisticLineTensionBar : MonoBehaviour {

    [SerializeField] Transform content;
    [SerializeField]Image[] leftBarsImage;
    [SerializeField] Image[] rightBarsImage;
    FPlayer playermain;
    /// <summary>
    /// Both image arrays need at least this many entries, because the loop indexes them up to it.
    /// </summary>
    int numOfBoxesSide = 8;

    float currentRoznicaTensionEnd = 0;
    void Start() {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode != GameManager.PlayerData.CPlayer.GameMode.Realistic) {
            gameObject.SetActive(false);
            return;
        }
        content.gameObject.SetActive(false);
    }
    private void FixedUpdate() {

        playermain = FScriptsHandler.Instance.m_PlayerMain;

        if (!Singleton<SaveDataManager>.Instance.SettingsData.IsLineIndicatorEnabledOnRealistic) {
            content.gameObject.SetActive(false);
            return;
        }

        if (!playermain.currentRod) {
            content.gameObject.SetActive(false);
            return;
        }

        if (!playermain.currentRod.currentFish) {
            content.gameObject.SetActive(false);
            return;
        }
        // With no line, the bar keeps the visibility and boxes it already had.
        if (playermain.currentRod.fishingLine == null) {
            return;
        }

        if (playermain.currentRod.currentFish.isGetFish) {
            content.gameObject.SetActive(false);
            return;
        }

        content.gameObject.SetActive(true);
        float end = Mathf.Clamp(playermain.currentRod.fishingLine.CurrentLineTension / playermain.currentRod.fishingLine.lineStrenght, 0, 1);
        // Moves at most 0.5 per second, so a full swing from 0 to 1 takes two seconds.
        currentRoznicaTensionEnd = Mathf.MoveTowards(currentRoznicaTensionEnd, end, Time.deltaTime * 0.5f);

        float middle = 1f / numOfBoxesSide;
        // Each box stands for an eighth. A smoothed 0.4 gives 3.2, which rounds to 3 and lights
        // boxes 0 to 2 on each side.
        int max = Mathf.RoundToInt(currentRoznicaTensionEnd / middle);

        for (int i = 0; i < numOfBoxesSide; i++) {
            if (max - 1 >= i) {
                leftBarsImage[i].enabled = true;
                rightBarsImage[i].enabled = true;
            } else {
                leftBarsImage[i].enabled = false;
                rightBarsImage[i].enabled = false;
            }
        }
    }
}
