/*
 * Controls a placeable rod stand with up to three slots. While the stand is carried (dropped
 * false), it follows 1.5 units in front of the player. It is placed once every terrain checker
 * reports ground and the drop button is pressed. Once placed, the player can put the held rod into
 * a slot they face, or take a resting rod back. Both moves run as coroutines that freeze the
 * player and hand the rod to the inventory manager. Update drives everything each frame: bite
 * signals, the drop and take checks, slot-number labels and HUD prompts. A static timestamp shared
 * by all stands blocks further swaps for two seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UFS2.Gameplay;

/// <summary>
/// The per-slot arrays (rodContainer, glowRod, handlerRod, handlerRodRenderer, getRodPointer,
/// biteSignalizer, rodSlotNumberPoint) are read by slot index 0 to 2, matching currentRod_1 to
/// currentRod_3.
/// </summary>
public class RodSupport : MonoBehaviour
{
    /// <summary>
    /// Index into the saved PlayerAccessories list. It is used to read this stand's signalizer ids
    /// and to clear its isUse flag when the stand is destroyed.
    /// </summary>
    public int indexId;
    private FPlayer currentPlayer;
    /// <summary>
    /// Subtracted from the drop point's height, so -0.5 places the stand 0.5 units above the ground
    /// point.
    /// </summary>
    public float supportHeight = -0.5f;
    /// <summary>
    /// Maximum distance for picking a placed stand back up; it also gates the relocate prompt.
    /// </summary>
    public float playerRange = 2f;
    /// <summary>
    /// Every checker must report isTerrain before the stand can be placed; element 0's dropPoint
    /// sets where it lands.
    /// </summary>
    public RodSupportCheckGround[] supportTerrainChecker;
    private bool isValidStayOnTerrain;
    /// <summary>
    /// Distance limit for reaching a slot's glow object or a resting rod; slot-number labels appear
    /// within this distance plus 0.5.
    /// </summary>
    public float playerRangeToGetRod = 1f;
    public int numOfRodSlots = 1;
    public Transform[] rodContainer;
    public GameObject[] glowRod;
    public GameObject[] handlerRod;
    public GameObject[] handlerRodRenderer;
    public GameObject[] getRodPointer;
    [SerializeField]
    private List<UIrodPodSlotNumber> currentRodSlotNumber = new List<UIrodPodSlotNumber>();
    [SerializeField]
    private FRod currentRod_1;
    [SerializeField]
    private FRod currentRod_2;
    [SerializeField]
    private FRod currentRod_3;
    /// <summary>
    /// Entries stay null for slots where no signalizer was installed, so every use checks for null.
    /// </summary>
    public BiteSignalizer[] biteSignalizer;
    /// <summary>
    /// False while the stand is carried in front of the player, true once it has been placed on the
    /// ground.
    /// </summary>
    public bool dropped;
    [SerializeField]
    private Transform[] rodSlotNumberPoint;
    [SerializeField]
    private GameObject rodSlotNumberPrefab;
    /// <summary>
    /// Recomputed each frame by DropRod and GetRod, then read further down Update to choose the rod
    /// prompt.
    /// </summary>
    private bool isValisDropRod;
    private bool isValisGetRod;
    public static event Action<RodSupport> OnSupportTake;
    public static event Action<RodSupport> OnSupportDrop;
    public static event Action<FRod> OnRodTake;
    public static event Action<FRod> OnRodPutDown;
    /// <summary>
    /// Static, so a swap on any stand blocks all stands. Example: a swap starts at time 10.0; this
    /// is true at 11.5 and false from 12.0.
    /// </summary>
    public static bool IsRodSupportChanging => Time.time - lastRodSupportChangeTime < 2f;
    private static float lastRodSupportChangeTime;
    /// <summary>
    /// Short-circuit order matters: the null check on the held rod comes first, so isThrowing is
    /// never read from a null rod.
    /// </summary>
    private bool IsRodDropBlocked 
    {
        get
        {
            return currentPlayer.currentRod == null
            || FishEntity.CurrentFishInFight != null
            || currentPlayer.currentRod.isThrowing
            || currentPlayer.underWaterCamera != null
            || currentPlayer.firstPersonController.frezzePosition
            || Time.timeScale == 0f
            || IsRodSupportChanging
            || InventoryManager.IsInventoryChanging;
        }
    }
    /// <summary>
    /// Taking a rod needs empty hands, which is the opposite of dropping, so at most one of the two
    /// can start per frame.
    /// </summary>
    private bool IsRodGetBlocked
    {
        get
        {
            return currentPlayer.currentRod != null
            || currentPlayer.underWaterCamera != null
            || currentPlayer.firstPersonController.frezzePosition
            || Time.timeScale == 0f
            || IsRodSupportChanging
            || InventoryManager.IsInventoryChanging;
        }
    }

    /// <summary>
    /// Caches the player before Update runs and creates the signalizer models once from saved data.
    /// </summary>
    private void Start()
    {
        currentPlayer = FScriptsHandler.Instance.m_PlayerMain;
        InstallSignalizators();
    }
    // Update is called once per frame
    private void Update()
    {
        // Nothing runs while an additive scene other than "none" is loaded.
        if (GameManager.Instance.addectiveSceneLoaded != "none")
            return;
        // Bite signals are checked before the accessory test below, so placed rods still signal
        // while another accessory is held.
        CheckBiteForSignalizator();
        // Another accessory is in hand, so this stand does no further work this frame.
        if(FScriptsHandler.Instance.m_InventoryManager.currentAccesory != null && FScriptsHandler.Instance.m_InventoryManager.currentAccesory != this.gameObject)
            return;
        // A stand still being carried is removed, with its HUD panel hidden, as soon as the player
        // holds a rod.
        if (currentPlayer.currentRod != null && !dropped)
        {
            FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(true, 0,"","");
            DestroySupport();
            return;
        }

        bool isValidRotate = false;
        bool isValidRelocate = false;
        bool isValidDrop = false;
        // The stand's position is flattened to the player's height so only horizontal direction
        // counts. Vector3.Angle returns 0 to 180 degrees, so this accepts up to 15 degrees either
        // side of forward.
        float angle = Vector3.Angle(new Vector3(transform.position.x, currentPlayer.transform.position.y, transform.position.z) - currentPlayer.transform.position, currentPlayer.transform.forward);
        if (angle > -15 && angle < 15)
        {
            isValidRotate = true;
        }
        else isValidRotate = false;

        // DropRod runs before GetRod, and ShowHideSlotsNumber then handles number-key pickups;
        // each one is gated by its own blocked property.
        DropRod();
        GetRod();
        ShowHideSlotsNumber();

        // CheckToDropRod may light an occupied slot's glow; these lines switch it off again for
        // slots that already hold a rod.
        if(glowRod.Length != 0 && currentRod_1 && glowRod[0].activeSelf) glowRod[0].SetActive(false);
        if(glowRod.Length > 1 && currentRod_2 && glowRod[1].activeSelf) glowRod[1].SetActive(false);
        if(glowRod.Length > 2 && currentRod_3 && glowRod[2].activeSelf) glowRod[2].SetActive(false);


        // The stand can be moved, placed or picked up only when the player's hands are empty and
        // every slot is empty.
        if (currentPlayer.currentRod == null && currentRod_1 == null && currentRod_2 == null && currentRod_3 == null)
        {
            if (!dropped)
            {
                transform.position = currentPlayer.transform.position + currentPlayer.transform.forward * 1.5f;
                transform.rotation = currentPlayer.transform.rotation;

                // An empty checker array leaves this true.
                isValidStayOnTerrain = true;
                for (int i = 0; i < supportTerrainChecker.Length; i++)
                {
                    if (!supportTerrainChecker[i].isTerrain)
                        isValidStayOnTerrain = false;
                }
                if (Time.timeScale != 0f)
                {
                    // The cancel button discards a carried stand entirely through DestroySupport.
                    if (GameManager.Instance.player.GetButtonDown("cancelSupportButton"))
                    {
                        FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(true, 0, "", "");
                        DestroySupport();
                        return;
                    }
                }
            }
            else
            {
                // Out of reach or not faced, the panel is hidden and Update returns early, which
                // also skips the rod prompts and label visibility below for this frame.
                if (Vector3.Distance(currentPlayer.transform.position, transform.position) < playerRange && isValidRotate)
                {
                    isValidRelocate = true;
                }
                else
                {
                    FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(true, 0, "", "");
                    return;
                }
            }
            // While placed, this field keeps the value from the last carried frame, which was true
            // at the moment of placing, so the relocate path still reaches the button check.
            if (isValidStayOnTerrain)
            {
                if (!dropped)
                {
                    isValidDrop = true;
                }
                if (Time.timeScale != 0f)
                {
                    if (GameManager.Instance.player.GetButtonDown("dropGetSupportButton"))
                    {
                        if (!dropped)
                        {
                            // Example: a dropPoint y of 3.0 with supportHeight -0.5 gives a stand
                            // height of 3.5.
                            transform.position = new Vector3(supportTerrainChecker[0].dropPoint.x, supportTerrainChecker[0].dropPoint.y - supportHeight, supportTerrainChecker[0].dropPoint.z);
                            for (int i = 0; i < supportTerrainChecker.Length; i++)
                            {
                                supportTerrainChecker[i].hideOutlines = true;
                            }
                            dropped = true;
                            isValidDrop = false;
                            FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(true, 0, "", "");
                            // Clearing the held accessory lets other accessories, and other
                            // stands, act again in their Update.
                            FScriptsHandler.Instance.m_InventoryManager.currentAccesory = null;
                            OnSupportDrop?.Invoke(this);
                        }
                        else
                        {
                            // Picking up repeats the reach and facing test. It sets this stand as
                            // the held accessory, which makes other stands' Update return early.
                            if (Vector3.Distance(currentPlayer.transform.position, transform.position) < playerRange && isValidRotate)
                            {
                                for (int i = 0; i < supportTerrainChecker.Length; i++)
                                {
                                    supportTerrainChecker[i].hideOutlines = false;
                                }
                                dropped = false;
                                FScriptsHandler.Instance.m_InventoryManager.currentAccesory = gameObject;
                                FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(true, 0, "", "");
                                OnSupportTake?.Invoke(this);
                            }
                        }
                    }
                }
            }
        }
        // The drop prompt takes priority over the take prompt; text keys differ for gamepad and
        // mouse.
        if (isValisDropRod)
        {
            if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(false, LanguageManager.Instance.GetText("DROP_ROD_TO_SUPPORT_PAD"));
            }
            else
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(false, LanguageManager.Instance.GetText("DROP_ROD_TO_SUPPORT_MOUSE"));
            }
        }
        else if (isValisGetRod)
        {
            if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(false, LanguageManager.Instance.GetText("GET_ROD_FROM_SUPPORT_PAD"));
            }
            else
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(false, LanguageManager.Instance.GetText("GET_ROD_FROM_SUPPORT_MOUSE"));
            }
        }
        else
        {
            FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(true, "");
        }

        // Shows the place-or-cancel prompt while carried over valid ground, or the relocate prompt
        // when a placed stand is within reach; otherwise the panel is hidden.
        if (isValidDrop)
        {
            if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(false, 0, LanguageManager.Instance.GetText("DROP_SUPPORT_PAD"), LanguageManager.Instance.GetText("CANCEL_SUPPORT_PAD"));
            }
            else
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(false, 0, LanguageManager.Instance.GetText("DROP_SUPPORT_MOUSE"), LanguageManager.Instance.GetText("CANCEL_SUPPORT_MOUSE"));
            }
        }
        else if (isValidRelocate)
        {
            if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(false, 0, LanguageManager.Instance.GetText("RELOCATE_SUPPORT_PAD"), "");
            }
            else
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(false, 0, LanguageManager.Instance.GetText("RELOCATE_SUPPORT_MOUSE"), "");
            }
        }
        else
        {
            FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(true, 0,"","");
        }
        // Labels are hidden on gamepad but stay in the list, so number-key pickup still finds
        // them.
        if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            for (int i = 0; i < currentRodSlotNumber.Count; i++)
            {
                currentRodSlotNumber[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < currentRodSlotNumber.Count; i++)
            {
                currentRodSlotNumber[i].gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Turns off every pointer except indexOfSlot. An index of -1, or one past the array, leaves
    /// all of them off.
    /// </summary>
    private void ViewSetRodPointer(int indexOfSlot)
    {
        if(getRodPointer.Length == 0) return;
        for (int i = 0; i < getRodPointer.Length; i++)
        {
            if(i != indexOfSlot)
                getRodPointer[i].SetActive(false);
        }
        if(getRodPointer.Length > indexOfSlot && indexOfSlot > -1)
            getRodPointer[indexOfSlot].SetActive(true);
    }
    
    #region Drop-Get-Unity_methods
    /// <summary>
    /// Each slot is tested in order. Any faced empty slot sets the prompt flag, and pressing the
    /// get-up input starts ReConnectRod for that slot.
    /// </summary>
    private void DropRod()
    {
        isValisDropRod = false;

        if (IsRodDropBlocked)
            return;

        // CheckToDropRod is called even for occupied slots because it also switches the slot's
        // glow on or off.
        if (rodContainer.Length != 0 && CheckToDropRod(0))
        {
            if (currentRod_1 == null)
            {
                if (InputManager.isGetUpRod)
                {
                    StartCoroutine(ReConnectRod(1));
                }
                isValisDropRod = true;
            }
        }

        if (rodContainer.Length > 1 && CheckToDropRod(1))
        {
            if (currentRod_2 == null)
            {
                if (InputManager.isGetUpRod && !IsRodSupportChanging)
                {
                    StartCoroutine(ReConnectRod(2));
                }
                isValisDropRod = true;
            }
        }

        if (rodContainer.Length > 2 && CheckToDropRod(2))
        {
            if (currentRod_3 == null)
            {
                if (InputManager.isGetUpRod && !IsRodSupportChanging)
                {
                    StartCoroutine(ReConnectRod(3));
                }
                isValisDropRod = true;
            }
        }
    }
    /// <summary>
    /// Puts the held rod into a stand slot. It hides the rod on the avatar and freezes the player,
    /// then after 0.9 s moves the rod into the slot's container. The player is unfrozen 0.7 s
    /// later, 1.6 s in total, which is inside the 2 s change window.
    /// </summary>
    IEnumerator ReConnectRod(int indexOfSlot)
    {
        Debug.Log("Started Drop rod indexOfSlot:" + indexOfSlot);

        // The stamp is set before the first wait so IsRodSupportChanging blocks new drops and
        // takes during the animation.
        lastRodSupportChangeTime = Time.time;
        OnRodPutDown?.Invoke(currentPlayer.currentRod);

        currentPlayer.FullBodyAvatar.HideRod(false);
        currentPlayer.firstPersonController.frezzePosition = true;
        currentPlayer.firstPersonController.frezzeRotation = true;

        yield return new WaitForSeconds(0.9f);
        
        // The held rod is checked again because it may be gone after the wait.
        if (currentPlayer.currentRod)
        {
            currentPlayer.currentRod.currentReel.isHandOnHandle = false;
        }

        // The inventory returns the placed FRod, which is stored in the slot; the matching
        // signalizer is told a rod now rests there.
        switch (indexOfSlot)
        {
            case 1:
                currentRod_1 = FScriptsHandler.Instance.m_InventoryManager.DropRod(rodContainer[0]);
                if (biteSignalizer[0] != null) biteSignalizer[0].isRodDroped = true;
                break;
            case 2:
                currentRod_2 = FScriptsHandler.Instance.m_InventoryManager.DropRod(rodContainer[1]);
                if (biteSignalizer[1] != null) biteSignalizer[1].isRodDroped = true;
                break;
            case 3:
                currentRod_3 = FScriptsHandler.Instance.m_InventoryManager.DropRod(rodContainer[2]);
                if (biteSignalizer[2] != null) biteSignalizer[2].isRodDroped = true;
                break;
        }

        Debug.Log("Finished Coroutine at timestamp : " + Time.time);

        currentPlayer.InteractiveLeftHand(null);
        yield return new WaitForSeconds(0.7f);

        currentPlayer.firstPersonController.frezzePosition = false;
        currentPlayer.firstPersonController.frezzeRotation = false;


    }

    /// <summary>
    /// Number-key pickup. The pressed key index is compared with the indexOfslot of rods that
    /// currently have a label. Labels exist only within reach and above water, so a rod is taken
    /// this way only when its label is present.
    /// </summary>
    private void GetRodBySlotIndex()
    {
        if (IsRodGetBlocked)
            return;

        int indexOfSlot = -1;
        if (InputManager.isShowSlot0)
        {
            indexOfSlot = 0;
        }
        else if (InputManager.isShowSlot1)
        {
            indexOfSlot = 1;
        }
        else if (InputManager.isShowSlot2)
        {
            indexOfSlot = 2;
        }
        else if (InputManager.isShowSlot3)
        {
            indexOfSlot = 3;
        }
        else if (InputManager.isShowSlot4)
        {
            indexOfSlot = 4;
        }
        // With no key pressed the index stays -1, and it is passed on unchanged.
        FRod rod = checkAndGetRodIsViewNumberByIndex(indexOfSlot);
        if (!rod)
            return;

        // Maps the found rod back to the stand slot holding it, then starts the take.
        if (currentRod_1 == rod)
        {
            StartCoroutine(ConnectRod(1));
        }
        if (currentRod_2 == rod)
        {
            StartCoroutine(ConnectRod(2));
        }
        if (currentRod_3 == rod)
        {
            StartCoroutine(ConnectRod(3));
        }

    }
    /// <summary>
    /// Because the checks are chained with else-if, only the first faced slot (1, then 2, then 3)
    /// can prompt or be taken per frame. pointIndex is 0-based for ViewSetRodPointer.
    /// </summary>
    private void GetRod()
    {
        isValisGetRod = false;

        if (IsRodGetBlocked)
        {
            ViewSetRodPointer(-1);
            return;
        }
        int pointIndex = -1;
        if (CheckRodToGet(currentRod_1))
        {
            if (InputManager.isGetUpRod && currentRod_1 != null)
            {
                StartCoroutine(ConnectRod(1));
            }
            if (currentRod_1 != null)
            {

                isValisGetRod = true;
                pointIndex = 0;
            }
        }
        else if (CheckRodToGet(currentRod_2))
        {
            if (InputManager.isGetUpRod && currentRod_2 != null)
            {
                StartCoroutine(ConnectRod(2));
            }
            if (currentRod_2 != null)
            {

                isValisGetRod = true;
                pointIndex = 1;
            }
        }
        else if (CheckRodToGet(currentRod_3))
        {
            if (InputManager.isGetUpRod && currentRod_3 != null)
            {
                StartCoroutine(ConnectRod(3));
            }
            if (currentRod_3 != null)
            {

                isValisGetRod = true;
                pointIndex = 2;
            }
        }
        ViewSetRodPointer(pointIndex);
    }

    /// <summary>
    /// Moves a resting rod into the player's hand. The take event is raised while the rod is still
    /// in its slot. After 0.7 s the inventory hands the rod over and the slot is cleared; the
    /// player is unfrozen 0.7 s later.
    /// </summary>
    IEnumerator ConnectRod(int indexOfSlot)
    {

        Debug.Log("Started Drop rod");
        lastRodSupportChangeTime = Time.time;
        switch (indexOfSlot)
        {
            case 1:
                OnRodTake?.Invoke(currentRod_1);
                break;
            case 2:
                OnRodTake?.Invoke(currentRod_2);
                break;
            case 3:
                OnRodTake?.Invoke(currentRod_3);
                break;
        }

        currentPlayer.FullBodyAvatar.ShowRod(false);
        currentPlayer.firstPersonController.frezzePosition = true;
        currentPlayer.firstPersonController.frezzeRotation = true;

        yield return new WaitForSeconds(0.7f);

        switch (indexOfSlot)
        {
            case 1:
                FScriptsHandler.Instance.m_InventoryManager.GetRodToHand(currentRod_1);
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(true, "");
                // The label is destroyed before the slot is set to null, because
                // DestroySlotIndexNumberUI returns at once for a null rod.
                DestroySlotIndexNumberUI(currentRod_1);
                currentRod_1 = null;
                if (biteSignalizer[0] != null) biteSignalizer[0].isRodDroped = false;
                break;
            case 2:
                FScriptsHandler.Instance.m_InventoryManager.GetRodToHand(currentRod_2);
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(true, "");
                DestroySlotIndexNumberUI(currentRod_2);
                currentRod_2 = null;
                if (biteSignalizer[1] != null) biteSignalizer[1].isRodDroped = false;
                break;
            case 3:
                FScriptsHandler.Instance.m_InventoryManager.GetRodToHand(currentRod_3);
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(true, "");
                DestroySlotIndexNumberUI(currentRod_3);
                currentRod_3 = null;
                if (biteSignalizer[2] != null) biteSignalizer[2].isRodDroped = false;
                break;
        }

        Debug.Log("Finished Coroutine at timestamp : " + Time.time);

        yield return new WaitForSeconds(0.7f);
        currentPlayer.firstPersonController.frezzePosition = false;
        currentPlayer.firstPersonController.frezzeRotation = false;
    }
    #endregion
    #region Check_Methods
    /// <summary>
    /// The player must be within playerRangeToGetRod of the slot's glow object and face it within
    /// 10 degrees horizontally. The glow is switched on only when both hold.
    /// </summary>
    private bool CheckToDropRod(int indexOfSlot)
    {
        if (Vector3.Distance(currentPlayer.transform.position, glowRod[indexOfSlot].transform.position) < playerRangeToGetRod)
        {
            float angle = Vector3.Angle(new Vector3(glowRod[indexOfSlot].transform.position.x, currentPlayer.transform.position.y, glowRod[indexOfSlot].transform.position.z) - currentPlayer.transform.position, currentPlayer.transform.forward);
            if (angle > -10f && angle < 10f)
            {
                glowRod[indexOfSlot].SetActive(true);
                return true;
            }
            else
            {
                glowRod[indexOfSlot].SetActive(false);
            }
        }
        else
        {
            glowRod[indexOfSlot].SetActive(false);
        }
        return false;
    }
    /// <summary>
    /// Uses the same reach and facing test as CheckToDropRod, measured against the rod itself; it
    /// returns false for an empty slot and touches no glow.
    /// </summary>
    private bool CheckRodToGet(FRod getRod)
    {
        if (getRod != null && Vector3.Distance(currentPlayer.transform.position, getRod.transform.position) < playerRangeToGetRod)
        {
            float angle = Vector3.Angle(new Vector3(getRod.transform.position.x, currentPlayer.transform.position.y, getRod.transform.position.z) - currentPlayer.transform.position, currentPlayer.transform.forward);
            if (angle > -10f && angle < 10f)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Under water, all labels are removed and the number-key check is skipped. Otherwise labels
    /// are created for occupied slots within reach plus 0.5 (1.5 units with the default range of 1)
    /// and removed beyond it. Only as many slots as there are label points are considered.
    /// </summary>
    private void ShowHideSlotsNumber()
    {
        if (FScriptsHandler.Instance.m_PlayerMain.underWaterCamera)
        {
            DestroyAllSlotIndexNumberUI();
            return;
        }
           
        if (Vector3.Distance(currentPlayer.transform.position, transform.position) < playerRangeToGetRod + 0.5f)
        {
            for (int i = 0; i < rodSlotNumberPoint.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        if (currentRod_1)
                        {
                            if (!checkIsViewNumberIndexOfRod(currentRod_1)) CreateSlotIndexNumberUI(currentRod_1, rodSlotNumberPoint[i].position); 
                        }
                        break;
                    case 1:
                        if (currentRod_2)
                        {
                            if (!checkIsViewNumberIndexOfRod(currentRod_2)) CreateSlotIndexNumberUI(currentRod_2, rodSlotNumberPoint[i].position); 
                        }
                        break;
                    case 2:
                        if (currentRod_3)
                        {
                            if (!checkIsViewNumberIndexOfRod(currentRod_3)) CreateSlotIndexNumberUI(currentRod_3, rodSlotNumberPoint[i].position); 
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        else 
        {
            DestroyAllSlotIndexNumberUI();
        }
        GetRodBySlotIndex();
    }

    /// <summary>
    /// The label is created under the HUD transform and keeps the rod and the slot's world point;
    /// it is tracked in currentRodSlotNumber.
    /// </summary>
    private void CreateSlotIndexNumberUI(FRod rod, Vector3 worldPosition)
    {
        UIrodPodSlotNumber rodSlot = Instantiate(rodSlotNumberPrefab, FScriptsHandler.Instance.m_HudManager.transform).GetComponent<UIrodPodSlotNumber>();
        rodSlot.currentRod = rod;
        rodSlot.worldPosition = worldPosition;
        currentRodSlotNumber.Add(rodSlot);
    }

    /// <summary>
    /// Matches labels by the rod's indexOfslot rather than by reference and removes the matching
    /// entries from the list.
    /// </summary>
    private void DestroySlotIndexNumberUI(FRod rod)
    {
        if (!rod)
            return;
        for (int i = 0; i < currentRodSlotNumber.Count; i++)
        {
            if (currentRodSlotNumber[i].currentRod.indexOfslot == rod.indexOfslot)
            {
                Destroy( currentRodSlotNumber[i].gameObject);
                currentRodSlotNumber.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Destroys every label object first, then empties the list in one step.
    /// </summary>
    private void DestroyAllSlotIndexNumberUI()
    {
        for (int i = 0; i < currentRodSlotNumber.Count; i++)
        {
            Destroy(currentRodSlotNumber[i].gameObject);
        }
        currentRodSlotNumber.Clear();
    }

    /// <summary>
    /// Reference comparison decides whether this exact rod already has a label.
    /// </summary>
    private bool checkIsViewNumberIndexOfRod (FRod rod)
    {
        for (int i = 0; i < currentRodSlotNumber.Count; i++)
        {
            if (currentRodSlotNumber[i].currentRod == rod)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first labelled rod whose indexOfslot equals the index; a label whose rod has
    /// been destroyed is skipped by the Unity null test.
    /// </summary>
    private FRod checkAndGetRodIsViewNumberByIndex(int indexOfSlot)
    {
        for (int i = 0; i < currentRodSlotNumber.Count; i++)
        {
            if (currentRodSlotNumber[i].currentRod && currentRodSlotNumber[i].currentRod.indexOfslot == indexOfSlot)
            {
                return currentRodSlotNumber[i].currentRod;
            }
        }
        return null;
    }

    /// <summary>
    /// Reads this stand's three saved signalizer unique ids; a value below 0 means that slot has
    /// none. For each id, the model prefab is looked up through the item id. It is created under
    /// the slot handler and zeroed in local position and rotation so it sits at the handler's
    /// origin. The handler's own renderer is then hidden.
    /// </summary>
    private void InstallSignalizators()
    {
        int signalizerId_1 = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[indexId].signalizerSlotUniqid_1;
        int signalizerId_2 = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[indexId].signalizerSlotUniqid_2;
        int signalizerId_3 = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[indexId].signalizerSlotUniqid_3;

        if (signalizerId_1 > -1)
        {
            int itemid = GameManager.Instance._playerData.GetItemIdByUniqueId(GameManager.ItemType.Accesories, signalizerId_1);
            biteSignalizer[0] = Instantiate(GameManager.Instance.gameAccesories[itemid].GetModelPrefab(), handlerRod[0].transform, true).GetComponent<BiteSignalizer>();
            biteSignalizer[0].transform.localPosition = Vector3.zero;
            biteSignalizer[0].transform.localEulerAngles = Vector3.zero;
            handlerRodRenderer[0].SetActive(false);
        }
        if (signalizerId_2 > -1)
        {
            int itemid = GameManager.Instance._playerData.GetItemIdByUniqueId(GameManager.ItemType.Accesories, signalizerId_2);
            biteSignalizer[1] = Instantiate(GameManager.Instance.gameAccesories[itemid].GetModelPrefab(), handlerRod[1].transform, true).GetComponent<BiteSignalizer>();
            biteSignalizer[1].transform.localPosition = Vector3.zero;
            biteSignalizer[1].transform.localEulerAngles = Vector3.zero;
            handlerRodRenderer[1].SetActive(false);
        }
        if (signalizerId_3 > -1)
        {
            int itemid = GameManager.Instance._playerData.GetItemIdByUniqueId(GameManager.ItemType.Accesories, signalizerId_3);
            biteSignalizer[2] = Instantiate(GameManager.Instance.gameAccesories[itemid].GetModelPrefab(), handlerRod[2].transform, true).GetComponent<BiteSignalizer>();
            biteSignalizer[2].transform.localPosition = Vector3.zero;
            biteSignalizer[2].transform.localEulerAngles = Vector3.zero;
            handlerRodRenderer[2].SetActive(false);
        }
    }

    /// <summary>
    /// Skipped under water. Each occupied slot with a signalizer and a hooked fish calls PlaySignal
    /// on every frame while the line condition holds.
    /// </summary>
    private void CheckBiteForSignalizator()
    {
        if (FScriptsHandler.Instance.m_PlayerMain.underWaterCamera)
            return;
        float refLen = -1000f;
        if (currentRod_1 && biteSignalizer[0] != null && currentRod_1.currentFishEntity && currentRod_1.fishingLine.linelenghtDiferent > refLen)
        {
            biteSignalizer[0].PlaySignal();
        }
        if (currentRod_2 && biteSignalizer[1] != null && currentRod_2.currentFishEntity && currentRod_2.fishingLine.linelenghtDiferent > refLen)
        {
            biteSignalizer[1].PlaySignal();
        }
        if (currentRod_3 && biteSignalizer[2] != null && currentRod_3.currentFishEntity && currentRod_3.fishingLine.linelenghtDiferent > refLen)
        {
            biteSignalizer[2].PlaySignal();
        }
    }

    /// <summary>
    /// Releases the held accessory, marks the saved entry as not in use, and destroys the stand
    /// object.
    /// </summary>
    public void DestroySupport()
    {
        FScriptsHandler.Instance.m_InventoryManager.currentAccesory = null;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[indexId].isUse = false;
        Destroy(this.gameObject);
    }
}
