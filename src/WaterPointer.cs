/*
 * Draws a screen marker over the fought fish's lure or hook, with a tension fill bar, the line
 * distance and, in dev mode, fish details. Events drive its state. A fish entering the fight
 * enables it if the fish cursor setting allows, and a null fish or the catch state disables it.
 * The escape menu sets a pause flag. While enabled, unpaused, with a fish in the fight and a main
 * camera, LateUpdate fills the bar from the largest tension, anchors the marker at worldPoint and
 * refreshes the texts. PointerDisplayHandler moves worldPoint to the lure or hook.
 */
using UFS2.Gameplay;
using UnityEngine;
using UnityEngine.UI;

public class WaterPointer : MonoBehaviour
{
    public float lineStrenght;

    float lineStrenghtEnd;

    public GameObject sternghtLine;
    public Image sternghtLineProgressImage;

    /// <summary>
    /// The world position the marker is pinned to, refreshed by PointerDisplayHandler each
    /// LateUpdate.
    /// </summary>
    public Vector3 worldPoint;

    RectTransform rectTransform;


    /// <summary>
    /// The image's starting color, captured in Start and restored when the fill is 0.9 or less.
    /// </summary>
    Color normalFillColor;
    public Color maxvalueFillColor;

    public Text distanceText;
    public Text fishSpeciesText;
    public Text fishWeightText;
    public Text fightTimeText;
    public Text staminaText;
    public Image _StaminaImage;
    public GameObject _StaminaContainer;

    private CanvasGroup _CanvasGroup;
    /// <summary>
    /// Only Enable sets this to true. With the fish cursor setting off, the marker stays
    /// transparent and LateUpdate returns at once.
    /// </summary>
    private bool isEnabled;
    private bool isGamePaused;

    private void OnEnable()
    {
        _CanvasGroup = GetComponent<CanvasGroup>();
        EscapeMenu.OnEscapeMenuChange += SetEnable;
        FishEntity.OnSetCurrentFishInFight += FishEntity_OnSetCurrentFishInFight;
        FishCatchState.OnEnter += Disable;
    }
    private void OnDisable()
    {
        EscapeMenu.OnEscapeMenuChange -= SetEnable;
        FishEntity.OnSetCurrentFishInFight -= FishEntity_OnSetCurrentFishInFight;
        FishCatchState.OnEnter -= Disable;
    }

    /// <summary>
    /// A null fish hides the marker. Any other fish shows it, subject to the setting.
    /// </summary>
    private void FishEntity_OnSetCurrentFishInFight(FishEntity obj)
    {
        if(obj == null)
        {
            Disable();
            return;
        }
        Enable();
    }
    void EqBreak(object obj) {
        Disable();
    }

    void SetEnable(bool value) {
        isGamePaused = value;
    }

    void Disable()
    {
        // Alpha 0 hides the marker without deactivating it, so the event handlers stay subscribed.
        _CanvasGroup.alpha = 0;
        isEnabled = false;
    }
    void Enable()
    {
        bool isEnable = true;
        if (!Singleton<SaveDataManager>.Instance.SettingsData.IsFishCursorEnabled)
        {
            isEnable = false;
        }
        if (isEnable)
        {
            _CanvasGroup.alpha = 1;
            isEnabled = true;
        }

    }

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        normalFillColor = sternghtLineProgressImage.color;

    }
    private void LateUpdate()
    {
        if (!isEnabled) return;
        if(isGamePaused) return;
        if (!FishEntity.CurrentFishInFight) return;

        if (!Camera.main) return;

        float rodTensionp = HudManager.CurrentTensionRod01;

        float linep = HudManager.CurrentTensionLine01;


        float reel = HudManager.CurrentTensionReel01;
        float a = Mathf.Max(new float[] { reel, linep, rodTensionp });
        lineStrenght = a;
        lineStrenghtEnd = Mathf.MoveTowards(lineStrenght, a, Time.deltaTime);


        float angle = Vector3.Angle(worldPoint - Camera.main.transform.position, Camera.main.transform.forward);
        // Vector3.Angle returns 0 to 180, so this passes only for points in front of the camera.
        // Behind it, the marker keeps its last anchors.
        if (angle > -90 && angle < 90) {
            // Viewport coordinates run from 0 to 1, the same space as anchors. Setting both
            // anchors to the point pins the marker to that fraction of its parent's rect.
            Vector2 point = Camera.main.WorldToViewportPoint(worldPoint);
            rectTransform.anchorMin = point;
            rectTransform.anchorMax = point;

        }

        // A tension of zero hides the bar. The activeSelf checks avoid repeating SetActive calls
        // each frame.
        if (a > 0) {

            if (!sternghtLine.activeSelf) {
                sternghtLine.SetActive(true);
            }

            sternghtLineProgressImage.fillAmount = lineStrenghtEnd;
            if (lineStrenghtEnd > 0.9f) {
                sternghtLineProgressImage.color = maxvalueFillColor;

            } else {
                sternghtLineProgressImage.color = normalFillColor;

            }
        } else {
            if (sternghtLine.activeSelf) {
                sternghtLine.SetActive(false);
            }
        }

        // The line length to the hook, with two decimals, in units converted by GameManager.
        distanceText.text = GameManager.Instance.ConvertLenghtWithUnit(FishEntity.CurrentFishInFight.rod.fishingLine.ropeToHookDistance, "F2");

        PointerDisplayHandler();


        if (GameManager.Instance.isDevModeAllowed) {
            if (FishEntity.CurrentFishInFight) {
                fishWeightText.text = FishEntity.CurrentFishInFight.Weight.ToString("F2") + " KG";
                fishSpeciesText.text = FishEntity.CurrentFishInFight.Data.Name.ToString();
                fightTimeText.text = "Fight Time: " + FishEntity.CurrentFishInFight.FightTime.ToString();
                staminaText.text = "Stamina: " + FishEntity.CurrentFishInFight.Stamina01.ToString();
                _StaminaImage.fillAmount = FishEntity.CurrentFishInFight.Stamina01;
            } else {
                fishWeightText.text = "";
                fishSpeciesText.text = "";
                fightTimeText.text = "";
                staminaText.text = "";
            }
        } else {
            // Outside dev mode the texts are cleared and the stamina container is hidden.
            fishWeightText.text = "";
            fishSpeciesText.text = "";
            fightTimeText.text = "";
            staminaText.text = "";
            _StaminaContainer.SetActive(false);
        }
    }


    private void PointerDisplayHandler()
    {
        FPlayer playerMain = UFS2.Helpers.RefferenceHelper.GetPlayerMain();
        FRod cRod = FishEntity.CurrentFishInFight.rod;

        // The hook is checked after the lure, so when both exist the hook's position wins. In
        // water, the height is replaced by the water surface height so the marker sits on the
        // surface.
        if (playerMain && cRod && cRod.currentLure) {
            if (!cRod.currentLure.waterDisplacement.IsInWater) {
                worldPoint = cRod.currentLure.transform.position;
            } else {
                worldPoint = new Vector3(cRod.currentLure.transform.position.x, cRod.currentLure.waterDisplacement.waterHeightPosition, cRod.currentLure.transform.position.z);
            }
        }


        if (playerMain && cRod && cRod.currentHook) {
            if (!cRod.currentHook.waterDisplacement.IsInWater) {
                worldPoint = cRod.currentHook.transform.position;
            } else {
                worldPoint = new Vector3(cRod.currentHook.transform.position.x, cRod.currentHook.waterDisplacement.waterHeightPosition, cRod.currentHook.transform.position.z);
            }
        }

        // Tension over line strength, clamped to 0 to 1. For example, 30 of 60 gives 0.5.
        lineStrenght = Mathf.Clamp(cRod.fishingLine.CurrentLineTension / cRod.fishingLine.lineStrenght, 0, 1);
    }
}
