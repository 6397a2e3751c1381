/*
 * Runs the fishing HUD on each physics step. It picks up the current player from FScriptsHandler,
 * then shows or hides the rod section, selector, equipment box and pointer widgets, based on the
 * game mode and on whether a rod is in hand. Rod readouts are rebuilt from the rod, reel and line
 * state. Three tension bars smooth the line, rod and reel load, and a bar held full for long
 * enough cuts the line or damages the rod or reel, whichever is weakest. Update cycles the
 * drag/speed/leader selector on middle click. Public Show methods create or destroy prompt panels,
 * the throwing bar and the fish catch panel, and the rod HUD stays hidden while the catch panel
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UFS2.Gameplay;

public class HudManager : MonoBehaviour
{
    public GameObject RodSection;
    public GameObject RodSetingsSelector;
    public GameObject DayWeatherSection;
    /// <summary>
    /// Selector entries in the same order as SelectorRodSetting, so position i is highlighted when
    /// currentSelectorIndex equals i.
    /// </summary>
    [SerializeField] private Transform[] SelectorsItems;
    /// <summary>
    /// The values 0, 1 and 2 are cast directly from currentSelectorIndex, so the enum order must
    /// match the SelectorsItems order.
    /// </summary>
    public enum SelectorRodSetting { Speed, Drag, Leeder};
    public SelectorRodSetting selectorRodSetting;
    /// <summary>
    /// Index that selectorRodSetting mirrors. It cycles through 0..1, or through 0..2 while the
    /// leader entry is allowed.
    /// </summary>
    private int currentSelectorIndex;

    public GameObject RodEquipedInfoBox;
    public GameObject TensionBarsContent;

    public Image[] ReelDragBoxesImage;
    public Image[] ReelSpeedArrowsImage;
    public Image[] HalfCirclesLineDetailImage;
    public Image[] LineTensionWarningImage;
    public Image[] RodTensionWarningImage;
    public Image[] ReelTensionWarningImage;

    public Text[] InfoDepthDistanceText;
    public Text[] InfoDragSpeedText;
    public Text LeaderLevelText;
    public Text MethodLureText;

    public Text CurrentSetNameText;

    public Image CurrentSetBaitImage;
    public Text CurrentSetBaitAmountText;
    public Text CurrentSetHookText;
    public Text CurrentSetLineText;

    public Color[] HalfCirclesLineDetailColor;
    public Color[] TensionNormalWarningColor;
    public Color[] ReelSpeedArrowColor;

    FPlayer playermain;
    public bool isInLeaveBoatCollider;
    private bool rodSectionVisable;
    private string MethodLureLiftDrop = "";
    private string MethodLureSlowLoftDrop = "";
    private string MethodLureSlowStraight = "";
    private string MethodLureStraight = "";
    private string setEquipment = "";
    private string lineStrenght = "";
    /// <summary>
    /// Seconds the line bar has stayed full. It is public, so other code can read or clear it, and
    /// ShowLineTensionBar resets it whenever the bar drops below full.
    /// </summary>
    [HideInInspector] public float lineCutTimer;
    private float rodCutTimer;
    private float reelCutTimer;

    private float _DamageTimeThreshold = 2f; // 2 sekundy, po tym czasie zerwie się struna, złamie kij lub kołowrotek
    private float _OverweightedMod = 3f; // 3 liniowe moce, przy tej wartości dojdzie do uszkodzenia struny, kija lub kołowrotka po _overweightedDamageTimeThreshold
    private float _OverweightedDamageTimeThreshold = 1f; //1 sekunda, po tym czasie zerwie się struna, złamie kij lub kołowrotek

    // Pointer
    public FloatPointerUI floatPointerUi;
    public SpinningPointerUI spinningPointerUi;
    public FeederPointerUI feederPointerUi;
    public WaterPointer waterPointer;

    public FishCatchPanel fishCatchPanel;

    // Trowing bar
    public GameObject canvasThrowingBarPrefab;
    [HideInInspector] public CanvasThrowingBar currentCanvasThrowinigBar;

    // cast UI
    public Image getQCounterFill;

    // Day/Weather UI
    public Text timeAndDayText;
    public Text temperatureText;
    public Image weatherIconImage;


    // Get Drop Rod PANEL
    public GameObject getDropRodPrefab;
    [HideInInspector] public GetDropRodPanel currentGetDropPanel;
    // Get Drop Rod Support PANEL
    public GameObject getDropSupportPrefab;
    private GetDropSupportPanel currentGetDropSupportPanel;
    // Leave boat PANEL
    [SerializeField] private GameObject leaveBoatPanelPrefab;
    public GetDropRodPanel currentLeaveBoatPanel;
    // Enter boat PANEL
    public GetDropRodPanel currentEnterBoatPanel;
    // Teleport parking boat PANEL
    public GetDropRodPanel currentTeleportBoatPanel;
    // Steer PANEL
    public GetDropRodPanel currentSteerBoatPanel;
    /// <summary>
    /// Localized method and label strings are read once here, so later language changes are not
    /// picked up by this component.
    /// </summary>
    void Start()
    {
        // Index 0 is the half circle filled when line length difference is negative and index 1
        // when it is positive; see ShowLineTensionHalfCircles.
        HalfCirclesLineDetailImage[0].color = HalfCirclesLineDetailColor[0];
        HalfCirclesLineDetailImage[1].color = HalfCirclesLineDetailColor[1];
        MethodLureLiftDrop = LanguageManager.Instance.GetText("LURE_METHOD_LIFT_DROP");
        MethodLureSlowLoftDrop = LanguageManager.Instance.GetText("LURE_METHOD_SLOW_LIFT_DROP");
        MethodLureSlowStraight = LanguageManager.Instance.GetText("LURE_METHOD_SLOW_STRAIGHT");
        MethodLureStraight = LanguageManager.Instance.GetText("LURE_METHOD_STRAIGHT");
        setEquipment = LanguageManager.Instance.GetText("SET_EQUIPMENT");
        lineStrenght = LanguageManager.Instance.GetText("STRENGTH");
    }

    private void FixedUpdate()
    {
        // The player reference is refreshed every physics step, so a player replaced in
        // FScriptsHandler is picked up without extra wiring. Update also relies on this assignment
        // before it does anything.
        if (playermain != FScriptsHandler.Instance.m_PlayerMain)
            playermain = FScriptsHandler.Instance.m_PlayerMain;

        // Rod HUD, tension bars and line/rod/reel damage all run through here, so they only
        // advance while this component is enabled.
        ShowHideCurrentRodSections();

        FloatPointerController();
        SpinningPointerController();
        FeederPointerController();

        // While Q is held and a cast reset is allowed, the fill shows how long the resetCast
        // button has been pressed. While Q is held but reset is not allowed, the indicator keeps
        // its last state. Releasing Q clears and hides it.
        if (InputManager.isQClicked)
        {
            if (ShouldQImageBeShowed())
            {
                // The fill amount takes the raw press time, and the Image clamps it to 0..1.
                getQCounterFill.fillAmount = (float)GameManager.Instance.player.GetButtonTimePressed("resetCast");
                getQCounterFill.transform.parent.gameObject.SetActive(true);
                getQCounterFill.GetComponentInChildren<Image>().enabled = true;
                return;
            }
        }
        else
        {
            getQCounterFill.fillAmount = 0f;
            getQCounterFill.transform.parent.gameObject.SetActive(false);
            getQCounterFill.GetComponentInChildren<Image>().enabled = false;
            return;
        }
    }

    private bool ShouldQImageBeShowed()
    {
        return Singleton<InputManager>.Instance.CanResetCast();
    }

    private void Update()
    {
        // Selector input is ignored until FixedUpdate has found a player.
        if (!playermain) return;
        ChangeCurrentSelectorSets();
    }

    private void ChangeCurrentSelectorSets()
    {
        // Each guard returns early, so the selector only changes while it is visible and a rod is
        // in hand.
        if (!RodSetingsSelector) return;
        if (!RodSetingsSelector.activeSelf) return;
        if (!playermain) return;
        if (!playermain.currentRod) return;

        // The leader entry (index 2) is dropped back to drag whenever the rod has no float, or has
        // a float with physics line already out.
        if (currentSelectorIndex == 2 && !playermain.currentRod.currentFloat)
        {
            currentSelectorIndex = 0;
            selectorRodSetting = (SelectorRodSetting)currentSelectorIndex;
            RefreshSelectors();
        }
        if (currentSelectorIndex == 2 && playermain.currentRod.currentFloat && playermain.currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 0)
        {
            currentSelectorIndex = 0;
            selectorRodSetting = (SelectorRodSetting)currentSelectorIndex;
            RefreshSelectors();
        }


        // Middle mouse advances the selector. With a float that is out of the water the cycle is
        // 0, 1, 2. Otherwise it wraps at 2, so the cycle is 0, 1. Example: index 1 with a float in
        // the water goes to 2, which wraps to 0.
        if (Input.GetMouseButtonDown(2))
        {
            currentSelectorIndex++;
            if (playermain.currentRod.currentFloat && !playermain.currentRod.currentFloat.waterDisplacement.IsInWater)
            {
                if (currentSelectorIndex == 3) currentSelectorIndex = 0;
            }
            else
            if (currentSelectorIndex == 2) currentSelectorIndex = 0;

            selectorRodSetting = (SelectorRodSetting)currentSelectorIndex;
            RefreshSelectors();
        }


    }

    /// <summary>
    /// Selected entry gets its background image and black texts, and every other entry is
    /// unhighlighted with white texts.
    /// </summary>
    private void RefreshSelectors()
    {
        for (int i = 0; i < SelectorsItems.Length; i++)
        {
            if (currentSelectorIndex == i)
            {
                SelectorsItems[i].GetComponent<Image>().enabled = true;
            }
            else
            {
                SelectorsItems[i].GetComponent<Image>().enabled = false;
            }

            Text[] texts = SelectorsItems[i].GetComponentsInChildren<Text>();
            for (int j = 0; j < texts.Length; j++)
            {
                if (currentSelectorIndex == i)
                {
                    texts[j].color = Color.black;
                }
                else
                {
                    texts[j].color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Opens the help scene only when a player profile is selected (index above -1) and that
    /// profile has not turned off the start help panel. The flag is set before loading so the scene
    /// can tell it was opened from start.
    /// </summary>
    private void ShowHelpPanel()
    {
        if (GameManager.Instance._playerData.currentPlayerProfileIndex > -1 && !Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().HideStartHelpPanel)
        {
            GameManager.Instance._playerData.startHelpPanelViaStart = true;
            GameManager.Instance.LoadAddectiveScene("Help");
        }
    }

    /// <summary>
    /// With visable false, any existing bar is destroyed and the field cleared. With visable true,
    /// the first call instantiates the bar under this transform with the given minimum and a value
    /// of 0, ignoring value. Later calls only update barValue.
    /// </summary>
    public void ShowHideThrowingBar(bool visable, float value = 0, float minValue = 0)
    {
        if (!visable)
        {
            if (currentCanvasThrowinigBar == null) return;
            currentCanvasThrowinigBar.barValue = 0;
            Destroy(currentCanvasThrowinigBar.gameObject);
            currentCanvasThrowinigBar = null;
        }
        else
        {
            if (currentCanvasThrowinigBar == null)
            {
                currentCanvasThrowinigBar = Instantiate(canvasThrowingBarPrefab, transform).GetComponent<CanvasThrowingBar>();
                currentCanvasThrowinigBar.barMinValue = minValue;
                currentCanvasThrowinigBar.barValue = 0;
            }
            else
            {
                currentCanvasThrowinigBar.barValue = value;
            }
        }
    }

    /// <summary>
    /// Returns 0 when no bar exists, otherwise whatever the bar's Stop returns. The bar object
    /// stays alive until ShowHideThrowingBar(false) removes it.
    /// </summary>
    public float StopThrowingBar()
    {
        if (currentCanvasThrowinigBar == null) return 0;

        return currentCanvasThrowinigBar.GetComponent<CanvasThrowingBar>().Stop();
    }

    /// <summary>
    /// In Realistic mode the pointer is hidden, except when dev mode is allowed, in which case it
    /// is left as it is. In other modes it is hidden when the fish cursor setting is off, the
    /// player camera is disabled or no rod is in hand, and otherwise shown.
    /// </summary>
    private void WaterPointerController()
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic)
        {
            if (GameManager.Instance.isDevModeAllowed)
            {
                return;
            }
            if (waterPointer.gameObject.activeSelf) waterPointer.gameObject.SetActive(false);
        }
        else
        {
            if (!Singleton<SaveDataManager>.Instance.SettingsData.IsFishCursorEnabled)
            {
                if (waterPointer.gameObject.activeSelf) waterPointer.gameObject.SetActive(false);
            }
            else
            {
                if (playermain && playermain.m_Camera && !playermain.m_Camera.enabled)
                {
                    if (waterPointer.gameObject.activeSelf) waterPointer.gameObject.SetActive(false);
                    return;
                }

                if (playermain && !playermain.currentRod)
                {
                    if (waterPointer.gameObject.activeSelf) waterPointer.gameObject.SetActive(false);
                    return;
                }
                else
                {
                    waterPointer.gameObject.SetActive(true);
                }

                // The hook assignment comes after the lure one, so when both exist the hook
                // position wins. In water, the height is replaced by the water surface height so
                // the pointer sits on the surface.
                if (playermain && playermain.currentRod && playermain.currentRod.currentLure)
                {
                    if (!playermain.currentRod.currentLure.waterDisplacement.IsInWater) waterPointer.worldPoint = playermain.currentRod.currentLure.transform.position;
                    else waterPointer.worldPoint = new Vector3(playermain.currentRod.currentLure.transform.position.x, playermain.currentRod.currentLure.waterDisplacement.waterHeightPosition, playermain.currentRod.currentLure.transform.position.z);
                }

                if (playermain && playermain.currentRod && playermain.currentRod.currentHook)
                {
                    if (!playermain.currentRod.currentHook.waterDisplacement.IsInWater) waterPointer.worldPoint = playermain.currentRod.currentHook.transform.position;
                    else waterPointer.worldPoint = new Vector3(playermain.currentRod.currentHook.transform.position.x, playermain.currentRod.currentHook.waterDisplacement.waterHeightPosition, playermain.currentRod.currentHook.transform.position.z);
                }


                // Fraction of line strength in use, clamped to 0..1. Example: tension 30 on a line
                // of strength 40 gives 0.75.
                waterPointer.lineStrenght = Mathf.Clamp(playermain.currentRod.fishingLine.CurrentLineTension / playermain.currentRod.fishingLine.lineStrenght, 0, 1f);
            }
        }
    }

    /// <summary>
    /// The leader depth box is shown only when the rod has both a float and a hook. On the step
    /// that activates the box, the text is left unchanged, and it is filled from the following
    /// step.
    /// </summary>
    private void FloatPointerController()
    {
        if (!playermain) return;
        if (!playermain.currentRod) return;
        if (!playermain.currentRod.currentFloat || !playermain.currentRod.currentHook)
        {
            if (LeaderLevelText.transform.parent.gameObject.activeSelf) LeaderLevelText.transform.parent.gameObject.SetActive(false);
            return;
        }

        if (!LeaderLevelText.transform.parent.gameObject.activeSelf) LeaderLevelText.transform.parent.gameObject.SetActive(true);
        else
        LeaderLevelText.text = GameManager.Instance.ConvertLenghtWithUnit(playermain.currentRod.currentFloat.currentFloatDeepth, "F2");
    }

    /// <summary>
    /// Only Realistic mode is handled here: the spinning pointer is hidden and other modes leave it
    /// untouched.
    /// </summary>
    private void SpinningPointerController()
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic)
        {
            if (spinningPointerUi.gameObject.activeSelf) spinningPointerUi.gameObject.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// Same as the spinning pointer: only Realistic mode hides the feeder pointer.
    /// </summary>
    private void FeederPointerController()
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic)
        {
            if (feederPointerUi.gameObject.activeSelf) feederPointerUi.gameObject.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// IDs of the bait, hook and line whose texts are currently displayed. The value -1 means
    /// nothing has been shown yet, so the first call always rebuilds.
    /// </summary>
    private int baitId = -1;
    private int hookId = -1;
    private int lineId = -1;

    private GameManager.PlayerData.CBaits bait;
    private GameManager.PlayerData.CHooks hook;
    private GameManager.PlayerData.CLines line;

    /// <summary>
    /// Line length recorded at the last line text rebuild, compared against the cached line to
    /// detect a length change.
    /// </summary>
    private float lineLenght;
    /// <summary>
    /// Rebuilds equipment texts only when the equipped bait, hook or line changes, rather than
    /// every step. The bait block runs first and fills the bait field, which the hook block reuses
    /// when no hook is equipped.
    /// </summary>
    private void ShowCurrentSetInfo()
    {
        // While the catch panel is open, the equipment box is kept hidden.
        if (fishCatchPanel)
        {
            RodEquipedInfoBox.SetActive(false);
            return;
        }

        int index = playermain.currentRod.indexOfslot;
        // A rod with slot index -1 leaves the box in whatever state it had.
        if (index == -1) return;

        
        // A slot without bait hides the whole equipment box, regardless of hook and line.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[index].bait.isNull)
        {
            if (RodEquipedInfoBox.activeSelf) RodEquipedInfoBox.SetActive(false);
            return;
        }
        else
        {
            RodEquipedInfoBox.SetActive(true);
        }

        if (baitId == -1 || baitId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[index].bait.ID)
        {
            bait = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[index].bait;
            baitId = bait.ID;
            Sprite baitSprite = GameManager.Instance.gameBaits[GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, bait.ID)].GetIconImage();
            CurrentSetBaitImage.sprite = baitSprite;
            CurrentSetNameText.text = CurrentSetName();
            // The bait amount text is cleared on every bait change.
            CurrentSetBaitAmountText.text = "";
        }

        if (hookId == -1 || hookId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[index].hook.ID)
        {
            hook = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[index].hook;
            hookId = hook.ID;
            if (!hook.isNull)
            {
                int hookIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Hook, hook.ID);
                CurrentSetHookText.text = GameManager.Instance.gameHooks[hookIndex].GetName() + " " + GameManager.Instance.gameHooks[hookIndex].GetSizetext();
            }
            else
                CurrentSetHookText.text = GameManager.Instance.gameBaits[GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, bait.ID)].GetName();
        }

        // The lineId == -1 test comes first, so the cached line is not read before it is first
        // assigned. The length comparison also forces a rebuild when the stored length differs
        // from the one last shown.
        if (lineId == -1 || lineId != Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[index].line.ID || line.lenght != lineLenght)
        {
            line = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[index].line;
            lineLenght = line.lenght;
            lineId = line.ID;
            if (!line.isNull)
            {
                int lineIndex = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Line, line.ID);
                // Format is the line name, a newline, then the localized strength label with the
                // converted strength, " / ", and the length to two decimals.
                CurrentSetLineText.text = GameManager.Instance.gameLines[lineIndex].name + "\n" + lineStrenght + " " + GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[lineIndex].strength) + " / " + GameManager.Instance.ConvertLenghtWithUnit(line.lenght, "F2");
            }
            else
            {
                // With no line, a red localized empty-line message is shown through rich text.
                CurrentSetLineText.text = "<color=#ff0000>" + LanguageManager.Instance.GetText("LINE_EMPTY") + "</color>";
            }
        }

        if (playermain.currentRod.currentLure)
        {
            // Each known lure move type maps to a localized string cached in Start. Any other
            // value leaves the previous text in place.
            switch (playermain.currentRod.currentLure.LureMoveType)
            {
                default:
                    break;
                case FLure.MoveType.None:
                    MethodLureText.text = "";
                    break;
                case FLure.MoveType.Opadający:
                    MethodLureText.text = MethodLureLiftDrop;
                    break;
                case FLure.MoveType.PowolnyOpadający:
                    MethodLureText.text = MethodLureSlowLoftDrop;
                    break;
                case FLure.MoveType.PowolnyWleczony:
                    MethodLureText.text = MethodLureSlowStraight;
                    break;
                case FLure.MoveType.Wleczony:
                    MethodLureText.text = MethodLureStraight;
                    break;
            }
        }
        else
        {
            MethodLureText.text = "";
        }
    }

    /// <summary>
    /// Closing happens only when a panel exists and visable is false. It turns the cursor off,
    /// destroys the current fish and any angler fish view, and destroys the panel. With release,
    /// the fish is first unjoined from the rod. A call made while no panel exists opens one,
    /// whatever visable is.
    /// </summary>
    public void ShowHideFishCatchPanel(bool visable = true, bool release = false)
    {
        if (fishCatchPanel && !visable)
        {
            playermain.SetMouseCursor(false);
            GameManager.Instance.SetMouseCurrsor(false);
            if (release)
            {
                playermain.currentRod.currentFish.UnJoinFish(true);
                playermain.DestroyCurrentFish();
                if (playermain.currentAnglerFishView)
                {
                    playermain.DestroyFishViewAngler(false);
                }
            }
            else
            {
                playermain.DestroyCurrentFish();
                if (playermain.currentAnglerFishView)
                {
                    playermain.DestroyFishViewAngler(false);
                }
            }
            Destroy(fishCatchPanel.gameObject);
            fishCatchPanel = null;
        }
        else if (!fishCatchPanel)
        {
            playermain.SetMouseCursor(true);
            GameManager.Instance.SetMouseCurrsor(true);
            // The panel is parented next to this HUD, not under it. Weight, fight time and fish ID
            // are copied from the fish currently in fight before Initialize, so Initialize sees
            // them set.
            fishCatchPanel = Instantiate(FScriptsHandler.Instance.fishCatchPanel, transform.parent).GetComponent<FishCatchPanel>();
            fishCatchPanel.fishWeight = FishEntity.CurrentFishInFight.Weight;
            fishCatchPanel.fishFightTime = FishEntity.CurrentFishInFight.FightTime;
            fishCatchPanel.fishID = FishEntity.CurrentFishInFight.Data.ID;
            fishCatchPanel.playerMain = playermain;
            fishCatchPanel.Initialize();
        }
    }

    /// <summary>
    /// The catch panel takes priority and hides all four sections. Realistic mode shows only the
    /// selector, set info, text-only drag/speed and the tension bars. Other modes add the full rod
    /// section with drag boxes, speed arrows, line half circles and depth/distance.
    /// </summary>
    private void ShowHideCurrentRodSections()
    {
        if (fishCatchPanel)
        {
            RodSection.SetActive(false);
            RodSetingsSelector.SetActive(false);
            RodEquipedInfoBox.SetActive(false);
            DayWeatherSection.SetActive(false);
        }
        else
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic)
            {
                if (RodSection.activeSelf)
                {
                    RodSection.SetActive(false);
                }

                if (playermain && playermain.currentRod != null)
                {
                    if (!RodSetingsSelector.activeSelf) RodSetingsSelector.SetActive(true);
                    ShowCurrentSetInfo();
                    // The lite version writes only the drag and speed percentages, without boxes
                    // or arrows, because RodSection is kept hidden in this mode.
                    ShowReelDragInfoLite();
                    ShowAllStrenghtBars();
                    return;
                }
                else
                {
                    if (RodSetingsSelector.activeSelf) RodSetingsSelector.SetActive(false);
                    if (RodEquipedInfoBox.activeSelf) RodEquipedInfoBox.SetActive(false);
                }
            }
            else
            {
                if (playermain && playermain.currentRod != null)
                {
                    RodSection.SetActive(true);
                    RodSetingsSelector.SetActive(true);
                    ShowCurrentSetInfo();
                    ShowReelDragInfo();
                    ShowReelSpeedInfo();
                    ShowLineTensionHalfCircles();
                    ShowAllStrenghtBars();
                    ShowDepthAndDistanceInfo();
                
                    return;
                }
                else
                {
                // Hiding here is keyed on RodSection being active, so the info box and selector
                // are only turned off together with it.
                if (RodSection.activeSelf)
                {
                    RodSection.SetActive(false);
                    RodEquipedInfoBox.SetActive(false);
                    RodSetingsSelector.SetActive(false);
                }

                }
            }
        }
    }
    private void ShowDepthAndDistanceInfo()
    {
        if (playermain.currentRod == null)
        {
            return;
        }

        if (!playermain.currentRod.fishingLine)
        {
            return;
        }

        if (!playermain.currentRod.LureHookWaterDisplacement)
        {
            return;
        }
        // Depth and line out are shown only while ropeToHookDistance is positive, and otherwise
        // both fields read "-".
        if (playermain.currentRod.fishingLine.ropeToHookDistance > 0)
        {
            InfoDepthDistanceText[0].text = GameManager.Instance.ConvertLenghtWithUnit(playermain.currentRod.LureHookWaterDisplacement.depth, "F2");

            // Distance is the amount of line out reported by the line handler, shown to two
            // decimals with units.
            InfoDepthDistanceText[1].text = GameManager.Instance.ConvertLenghtWithUnit(playermain.currentRod.fishingLine.currentLineHandler.ObiLineOut, "F2");

        }
        else
        {
            InfoDepthDistanceText[0].text = "-";
            InfoDepthDistanceText[1].text = "-";
        }
    }
    /// <summary>
    /// Drag 0..1 is shown as a whole percent and as a row of boxes. Step is 1/N and the lit count
    /// is drag/step rounded. Example: 10 boxes and drag 0.46 gives 4.6, which rounds to 5, so boxes
    /// 0..4 are enabled.
    /// </summary>
    private void ShowReelDragInfo()
    {
        if (playermain.currentRod.currentReel == null)
        {
            return;
        }

        InfoDragSpeedText[0].text = (playermain.currentRod.currentReel.reelingDrag * 100).ToString("F0") + " %";

        float reelDragStep = 1f / ReelDragBoxesImage.Length;
        int reelDrag = Mathf.RoundToInt(playermain.currentRod.currentReel.reelingDrag / reelDragStep);
        for (int i = 0; i < ReelDragBoxesImage.Length; i++)
        {
            if (reelDrag - 1 >= i)
            {
                ReelDragBoxesImage[i].enabled = true;
            }
            else
            {
                ReelDragBoxesImage[i].enabled = false;
            }
        }
    }

    private void ShowReelDragInfoLite()
    {
        if (playermain.currentRod.currentReel == null)
        {
            return;
        }

        InfoDragSpeedText[0].text = (playermain.currentRod.currentReel.reelingDrag * 100).ToString("F0") + " %";
        InfoDragSpeedText[1].text = (playermain.currentRod.currentReel.reelingSpeed * 100).ToString("F0") + " %";
    }

    /// <summary>
    /// Same scheme as the drag boxes, but the arrows change color instead of being hidden: index 1
    /// color for lit arrows, index 0 for unlit.
    /// </summary>
    private void ShowReelSpeedInfo()
    {
        if (playermain.currentRod.currentReel == null)
        {
            return;
        }

        InfoDragSpeedText[1].text = (playermain.currentRod.currentReel.reelingSpeed * 100).ToString("F0") + " %";

        float reelSpeedStep = 1f / ReelSpeedArrowsImage.Length;
        int reelSpeed = Mathf.RoundToInt(playermain.currentRod.currentReel.reelingSpeed / reelSpeedStep);
        for (int i = 0; i < ReelSpeedArrowsImage.Length; i++)
        {
            if (reelSpeed - 1 >= i)
            {
                ReelSpeedArrowsImage[i].color = ReelSpeedArrowColor[1];
            }
            else
            {
                ReelSpeedArrowsImage[i].color = ReelSpeedArrowColor[0];
            }
        }
    }

    /// <summary>
    /// linelenghtDiferent is clamped to -1..1 and its sign picks the half circle. Example: 0.3
    /// fills circle 1 to 0.3 and empties circle 0, -0.3 fills circle 0 to 0.3, and 0 empties both.
    /// </summary>
    private void ShowLineTensionHalfCircles()
    {
        if (playermain.currentRod.fishingLine == null)
        {
            return;
        }

        float lineLenght = Mathf.Clamp(playermain.currentRod.fishingLine.linelenghtDiferent, -1f, 1f);
        if (lineLenght > 0)
        {
            HalfCirclesLineDetailImage[0].fillAmount = 0f;
            HalfCirclesLineDetailImage[1].fillAmount = lineLenght;
        }
        else if (lineLenght < 0)
        {
            HalfCirclesLineDetailImage[1].fillAmount = 0f;
            HalfCirclesLineDetailImage[0].fillAmount = -lineLenght;
        }
        else
        {
            HalfCirclesLineDetailImage[0].fillAmount = 0f;
            HalfCirclesLineDetailImage[1].fillAmount = 0f;
        }
    }

    /// <summary>
    /// The three bars update in this order every step. Each may cut the line or damage the rod or
    /// reel on its own timer.
    /// </summary>
    private void ShowAllStrenghtBars()
    {
        if (playermain.currentRod == null)
        {
            return;
        }

        ShowLineTensionBar();
        ShowRodTensionBar();
        ShowReelTensionBar();
    }


    /// <summary>
    /// Smoothed 0..1 tension values are static, so they are shared by all HudManager instances and
    /// readable from other code.
    /// </summary>
    public static float CurrentTensionLine01;
    public static float CurrentTensionRod01;
    public static float CurrentTensionReel01;

    private void ShowLineTensionBar()
    {
        if (!playermain.currentRod)
        {
            return;
        }
        FFishingLine line = playermain.currentRod.fishingLine;
        FReel reel = playermain.currentRod.currentReel;

        if (line == null || reel == null) return;

        var deltaTime = Time.fixedDeltaTime;

        var lineStrenght = line.lineStrenght;
        var weightTugging = playermain.currentRod.currentFishEntity ? playermain.currentRod.currentFishEntity.WeightTugging : 0f;
        var pullingForce = reel.LinePullingForce;

        // Load is the smaller of line tension and reel pulling force, divided by line strength and
        // clamped to 0..1. Example: tension 30, pulling force 50, strength 40 gives 30/40 = 0.75.
        var maxTensionRatio = Mathf.Min(line.CurrentLineTension, pullingForce) / lineStrenght;
        maxTensionRatio = Mathf.Clamp01(maxTensionRatio);


        // Moves at most fixedDeltaTime per call. Since this runs once per physics step, the bar
        // changes by up to 1 per second.
        CurrentTensionLine01 = Mathf.MoveTowards(CurrentTensionLine01, maxTensionRatio, deltaTime);

        // Lit segment count. Example: 20 images at 0.75 gives 15 lit segments, 0..14. Segments
        // from index 10 up use colors 3 (lit) and 2 (unlit), and lower segments use colors 1 and
        // 0.
        int lineTensionLineIndex = Mathf.RoundToInt(LineTensionWarningImage.Length * CurrentTensionLine01);
        for (int i = 0; i < LineTensionWarningImage.Length; i++)
        {
            if (lineTensionLineIndex - 1 >= i)
            {
                if(i >= 10)
                {
                    LineTensionWarningImage[i].color = TensionNormalWarningColor[3];
                }
                else
                {
                    LineTensionWarningImage[i].color = TensionNormalWarningColor[1];
                }
            }
            else
            {
                if (i >= 10)
                {
                    LineTensionWarningImage[i].color = TensionNormalWarningColor[2];
                }
                else
                {
                    LineTensionWarningImage[i].color = TensionNormalWarningColor[0];
                }
            }
        }
        bool isCatched = playermain.currentRod.currentFishEntity ? playermain.currentRod.currentFishEntity.IsCatched : false;

        // The cut timer runs only while every segment is lit and the fish is not yet caught. Any
        // other step resets it to 0.
        if (lineTensionLineIndex == LineTensionWarningImage.Length && !isCatched)
        {
            lineCutTimer += Time.deltaTime;

            // The wait drops from _DamageTimeThreshold to _OverweightedDamageTimeThreshold when
            // the fish's tugging weight is more than _OverweightedMod times the line strength.
            // Example: tugging 130 on strength 40 is 3.25, so the shorter wait applies.
            var damageThreshold = weightTugging / lineStrenght > _OverweightedMod ? _OverweightedDamageTimeThreshold : _DamageTimeThreshold;
            var damageBarriered = Mathf.Min(lineStrenght, playermain.currentRod.maxRodStrength, reel.maxReelStrength) == lineStrenght;

            if (lineCutTimer >= damageThreshold && damageBarriered)
            {
                // The timer is cleared after cutting, so the next break needs a fresh full wait.
                playermain.currentRod.CutLine(true);
                lineCutTimer = 0;
                return;
            }
        }
        else
        {
            lineCutTimer = 0;
        }
    }

    private void ShowRodTensionBar()
    {
        if (!playermain.currentRod)
        {
            return;
        }
        FRod rod = playermain.currentRod;
        if (rod.currentReel == null) return;

        var deltaTime = Time.fixedDeltaTime;
        var rodStrength = rod.maxRodStrength;
        var weightTugging = playermain.currentRod.currentFishEntity ? playermain.currentRod.currentFishEntity.WeightTugging : 0f;
        var pullingForce = rod.currentReel.LinePullingForce;

        // Same load as the line bar, but divided by rod strength. It reads rod.fishingLine without
        // the null check the line and reel bars make.
        var maxTensionRatio = Mathf.Min(rod.fishingLine.CurrentLineTension, pullingForce) / rodStrength;
        maxTensionRatio = Mathf.Clamp01(maxTensionRatio);

        CurrentTensionRod01 = Mathf.MoveTowards(CurrentTensionRod01, maxTensionRatio, deltaTime);
        int rodTensionLineIndex = Mathf.RoundToInt(RodTensionWarningImage.Length * CurrentTensionRod01);
        for (int i = 0; i < RodTensionWarningImage.Length; i++)
        {
            if (rodTensionLineIndex - 1 >= i)
            {
                if(i >= 10)
                {
                    RodTensionWarningImage[i].color = TensionNormalWarningColor[3];
                }
                else
                {
                    RodTensionWarningImage[i].color = TensionNormalWarningColor[1];
                }
            }
            else
            {
                if (i >= 10)
                {
                    RodTensionWarningImage[i].color = TensionNormalWarningColor[2];
                }
                else
                {
                    RodTensionWarningImage[i].color = TensionNormalWarningColor[0];
                }
            }
        }

        var isCatched = playermain.currentRod.currentFishEntity ? playermain.currentRod.currentFishEntity.IsCatched : false;

        if (rodTensionLineIndex == RodTensionWarningImage.Length && !isCatched)
        {
            rodCutTimer += Time.deltaTime;

            var damageThreshold = weightTugging / rodStrength > _OverweightedMod ? _OverweightedDamageTimeThreshold : _DamageTimeThreshold;
            // The rod is damaged only when its strength is the minimum of line, rod and reel, so
            // with distinct strengths only one of the three bars can break anything.
            var damageBarriered = Mathf.Min(rod.fishingLine.lineStrenght, rodStrength, rod.currentReel.maxReelStrength) == rodStrength;

            if (rodCutTimer >= damageThreshold && damageBarriered)
            {
                playermain.currentRod.Damage();
                rodCutTimer = 0;
                return;
            }
        }
        else
        {
            rodCutTimer = 0;
        }
    }

    private void ShowReelTensionBar()
    {
        if (!playermain.currentRod)
        {
            return;
        }
        FFishingLine line = playermain.currentRod.fishingLine;
        FReel reel = playermain.currentRod.currentReel;

        if (line == null || reel == null) return;

        var deltaTime = Time.fixedDeltaTime;

        var reelStrenght = reel.maxReelStrength;
        var weightTugging = playermain.currentRod.currentFishEntity ? playermain.currentRod.currentFishEntity.WeightTugging : 0f;
        var pullingForce = reel.LinePullingForce;

        // Same load again, divided by the reel's maximum strength.
        var maxTensionRatio = Mathf.Min(line.CurrentLineTension, pullingForce) / reelStrenght;
        maxTensionRatio = Mathf.Clamp01(maxTensionRatio);

        CurrentTensionReel01 = Mathf.MoveTowards(CurrentTensionReel01, maxTensionRatio, deltaTime);

        int reelTensionLineIndex = Mathf.RoundToInt(ReelTensionWarningImage.Length * CurrentTensionReel01);
        for (int i = 0; i < ReelTensionWarningImage.Length; i++)
        {
            if (reelTensionLineIndex - 1 >= i)
            {
                if(i >=10)
                {
                    ReelTensionWarningImage[i].color = TensionNormalWarningColor[3];
                }
                else
                {
                    ReelTensionWarningImage[i].color = TensionNormalWarningColor[1];
                }
            }
            else
            {
                if (i >= 10)
                {
                    ReelTensionWarningImage[i].color = TensionNormalWarningColor[2];
                }
                else
                {
                    ReelTensionWarningImage[i].color = TensionNormalWarningColor[0];
                }
            }
        }
        bool isCatched = playermain.currentRod.currentFishEntity ? playermain.currentRod.currentFishEntity.IsCatched : false;
        if (reelTensionLineIndex == ReelTensionWarningImage.Length && !isCatched)
        {
            reelCutTimer += Time.deltaTime;

            var damageThreshold = weightTugging / reelStrenght > _OverweightedMod ? _OverweightedDamageTimeThreshold : _DamageTimeThreshold;
            // Reel damage needs the reel to be the weakest component, with ties counting as
            // weakest.
            var damageBarriered = Mathf.Min(line.lineStrenght, playermain.currentRod.maxRodStrength, reelStrenght) == reelStrenght;

            if (reelCutTimer >= damageThreshold && damageBarriered)
            {
                playermain.currentRod.currentReel.Damage();
                
                reelCutTimer = 0;
                return;
            }
        }
        else
        {
            reelCutTimer = 0;
        }
    }

    /// <summary>
    /// status true removes an existing panel, and status false creates one once, with key "E".
    /// Repeated false calls leave the existing panel as it is.
    /// </summary>
    public void ShowGetDropPanel(bool status = false, string infoText = "")
    {
        if (status && currentGetDropPanel)
        {
            Destroy(currentGetDropPanel.gameObject);
            currentGetDropPanel = null;
        }
        else if (!status)
        {
            if (currentGetDropPanel) return;
            currentGetDropPanel = Instantiate(getDropRodPrefab, FScriptsHandler.Instance.m_Canvas.transform).GetComponent<GetDropRodPanel>();
            currentGetDropPanel.Set(infoText, "E", 1);
        }
    }
    /// <summary>
    /// Same create/remove pattern as ShowGetDropPanel, passing the mouse index and cancel text to
    /// the support panel.
    /// </summary>
    public void ShowGetDropSupportPanel(bool status = false, int mouseIndex = 0, string infoText = "", string cancel = "")
    {
        if (status && currentGetDropSupportPanel)
        {
            Destroy(currentGetDropSupportPanel.gameObject);
            currentGetDropSupportPanel = null;
        }
        else if (!status)
        {
            if (currentGetDropSupportPanel) return;
            currentGetDropSupportPanel = Instantiate(getDropSupportPrefab, FScriptsHandler.Instance.m_Canvas.transform).GetComponent<GetDropSupportPanel>();
            currentGetDropSupportPanel.Set(mouseIndex, infoText, cancel);
        }
    }

    /// <summary>
    /// While the panel exists, a status false call only resets its circle fill to 0. On creation
    /// the infoText argument is replaced by the localized leave-boat text with key "B".
    /// </summary>
    public void ShowLeaveBoatPanel(bool status = false, string infoText = "")
    {
        if (status && currentLeaveBoatPanel)
        {
  
                Destroy(currentLeaveBoatPanel.gameObject);
                currentLeaveBoatPanel = null;
  
        }
        else if (!status)
        {
            if (currentLeaveBoatPanel)
            {
                currentLeaveBoatPanel.circleImage.fillAmount = 0f;
                return;
            }
            infoText = LanguageManager.Instance.GetText("LEAVE_BOAT");
            string cancel = "B";
            currentLeaveBoatPanel = Instantiate(leaveBoatPanelPrefab, FScriptsHandler.Instance.m_Canvas.transform).GetComponent<GetDropRodPanel>();
            currentLeaveBoatPanel.Set(infoText, cancel, 2);
        }
    }
    /// <summary>
    /// Mirrors the leave-boat panel and uses the same prefab, with the localized enter-boat text.
    /// </summary>
    public void ShowEnterToBoatPanel(bool status = false, string infoText = "")
    {
        if (status && currentEnterBoatPanel)
        {
            
                Destroy(currentEnterBoatPanel.gameObject);
                currentEnterBoatPanel = null;
            
        }
        else if (!status)
        {
            if (currentEnterBoatPanel)
            {
                currentEnterBoatPanel.circleImage.fillAmount = 0f;
                return;
            }
            infoText = LanguageManager.Instance.GetText("ENTER_TO_BOAT");
            string cancel = "B";
            currentEnterBoatPanel = Instantiate(leaveBoatPanelPrefab, FScriptsHandler.Instance.m_Canvas.transform).GetComponent<GetDropRodPanel>();
            currentEnterBoatPanel.Set(infoText, cancel, 2);
        }
    }
    /// <summary>
    /// Same prefab and pattern, with key "R" and a mode value of 3 instead of 2.
    /// </summary>
    public void ShowSteerBoatPanel(bool status = false, string infoText = "")
    {
        if (status && currentSteerBoatPanel)
        {

            Destroy(currentSteerBoatPanel.gameObject);
            currentSteerBoatPanel = null;

        }
        else if (!status)
        {
            if (currentSteerBoatPanel)
            {
                currentSteerBoatPanel.circleImage.fillAmount = 0f;
                return;
            }
            infoText = LanguageManager.Instance.GetText("BOAT_START_STERING_KEY");
            string cancel = "R";
            currentSteerBoatPanel = Instantiate(leaveBoatPanelPrefab, FScriptsHandler.Instance.m_Canvas.transform).GetComponent<GetDropRodPanel>();
            currentSteerBoatPanel.Set(infoText, cancel, 3);
        }
    }
    /// <summary>
    /// Same pattern with key "T". Creating it destroys any leave-boat panel first, so the two
    /// prompts are not shown together.
    /// </summary>
    public void ShowTeleportToParkingBoatPanel(bool status = false, string infoText = "")
    {
        if (status && currentTeleportBoatPanel)
        {

            Destroy(currentTeleportBoatPanel.gameObject);
            currentTeleportBoatPanel = null;

        }
        else if (!status)
        {
            if (currentTeleportBoatPanel)
            {
                currentTeleportBoatPanel.circleImage.fillAmount = 0f;
                return;
            }
            infoText = LanguageManager.Instance.GetText("TELEPORT_TO_PARKING_BOAT");
            string cancel = "T";
            // The leave-boat field is not cleared here. Unity's overloaded null check makes it
            // read as missing once the destroyed object is gone.
            if (currentLeaveBoatPanel)
                Destroy(currentLeaveBoatPanel.gameObject);
            currentTeleportBoatPanel = Instantiate(leaveBoatPanelPrefab, FScriptsHandler.Instance.m_Canvas.transform).GetComponent<GetDropRodPanel>();
            currentTeleportBoatPanel.Set(infoText, cancel, 2);
        }
    }

    /// <summary>
    /// Returns the saved set name for the first slot whose rod is in hand. Slots 0 to 4 map to
    /// SetNames[0..4]. A higher slot, or no rod in hand, gives an empty string.
    /// </summary>
    private string CurrentSetName()
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].rod.status == GameManager.PlayerData.CRods.Status.InHand)
            {
                switch (i)
                {
                    case 0:
                        return Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().SetNames[0];

                    case 1:
                        return Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().SetNames[1];

                    case 2:
                        return Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().SetNames[2];

                    case 3:
                        return Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().SetNames[3];

                    case 4:
                        return Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().SetNames[4];

                }
            }
        }
        return "";
    }
}
