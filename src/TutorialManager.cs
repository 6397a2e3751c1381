/*
 * Runs the tutorial map as a sequence of lessons. On Start it swaps the player's saved gear for
 * the tutorial kit, keeping copies of the player's own lists so OnDestroy can put them back, and
 * then shows the first lesson pop-up. Update polls game state for the current lesson's goal. When
 * the goal is met, tutUpdateBool blocks further checks and CheckLessonPopUpInvoke, often after a
 * two-second delay, calls CheckLessonPopUp, which advances acctualLessonIndex and opens the next
 * pop-up. Pop-ups freeze the player until TutorialPopUpItem closes them through
 * CloseTutorialUpPopUp, and reaching index 13 opens the end pop-up instead.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using UFS2.Gameplay;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// One lesson: keyboard and gamepad translation keys for the pop-up title and body, plus up to
    /// two optional pictures; a null picture is simply not shown.
    /// </summary>
    [System.Serializable]
    public class Steps
    {
        public string titleTranslateKey;
        public string GamePadtitleTranslateKey;
        public string contentTranslateKey;
        public string GamePadcontentTranslateKey;
        public bool isComplete;

        public Sprite image;
        public Sprite image2;
    }

    /// <summary>
    /// Lessons in order; acctualLessonIndex indexes this list, so it needs an entry for every index
    /// a pop-up is shown for.
    /// </summary>
    public List<Steps> lekcje = new List<Steps>();
    /// <summary>
    /// Tutorial kit set on the component; LoadTutorialEQ puts these same list instances into the
    /// save data, so gear changes during the tutorial edit these lists.
    /// </summary>
    public List<GameManager.PlayerData.CRods> PlayerRods;
    public List<GameManager.PlayerData.CReels> PlayerReels;
    public List<GameManager.PlayerData.CLines> PlayerLines;
    public List<GameManager.PlayerData.CLeaders> PlayerLeaders;
    public List<GameManager.PlayerData.CBaits> PlayerBaits;
    public List<GameManager.PlayerData.CHooks> PlayerHooks;
    public List<GameManager.PlayerData.CFloats> PlayerFloats;
    public List<GameManager.PlayerData.CFeeders> PlayerFeeders;
    public List<GameManager.PlayerData.CWeights> PlayerWeights;
    public List<GameManager.PlayerData.CSlots> PlayerSlotsEquip;

    /// <summary>
    /// Copies of the player's own gear lists, taken by LoadTutorialEQ before the swap; OnDestroy
    /// writes them back.
    /// </summary>
    public List<GameManager.PlayerData.CRods> _previousPlayerRods;
    public List<GameManager.PlayerData.CReels> _previousPlayerReels;
    public List<GameManager.PlayerData.CLines> _previousPlayerLines;
    public List<GameManager.PlayerData.CLeaders> _previousPlayerLeaders;
    public List<GameManager.PlayerData.CBaits> _previousPlayerBaits;
    public List<GameManager.PlayerData.CHooks> _previousPlayerHooks;
    public List<GameManager.PlayerData.CFloats> _previousPlayerFloats;
    public List<GameManager.PlayerData.CFeeders> _previousPlayerFeeders;
    public List<GameManager.PlayerData.CWeights> _previousPlayerWeights;
    public List<GameManager.PlayerData.CSlots> _previousPlayerSlotsEquip;

    private static TutorialManager instance;
    /// <summary>
    /// Advanced by one in CheckLessonPopUp; Update, CheckLessonPopUpInvoke and
    /// TutorialCurrentObjective all branch on it.
    /// </summary>
    public int acctualLessonIndex = 0;

    /// <summary>Lessons that are completed from outside this class, by their index in lekcje.</summary>
    public enum LessonType { Spawners_2 = 12 }

    public static TutorialManager Instance { get { return instance; } }
    /// <summary>
    /// True while a lesson's goal has been met and its completion is pending, so Update does not
    /// fire the same check again on every frame; CheckLessonPopUp clears it.
    /// </summary>
    public bool tutUpdateBool = false;

    [HideInInspector]
    public TutorialPopUpItem currentTutorialPopUp;
    /// <summary>
    /// Refreshed from FScriptsHandler on each Update; the Show methods dereference it to freeze the
    /// player.
    /// </summary>
    private FPlayer playermain;

    public GameObject TutorialPopUp;
    public GameObject EndTutorialPopUp;


    /// <summary>
    /// The manager belongs to the tutorial map: leaving the map destroys it, and its OnDestroy gives
    /// the player's own gear back. Any second manager is destroyed right after the singleton check.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the live singleton restores gear, so a duplicate destroyed in Awake never writes
        // its own lists over the save data.
        if (instance != this) return;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods = _previousPlayerRods;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels = _previousPlayerReels;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines = _previousPlayerLines;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders = _previousPlayerLeaders;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits = _previousPlayerBaits;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks = _previousPlayerHooks;

        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats = _previousPlayerFloats;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders = _previousPlayerFeeders;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights = _previousPlayerWeights;
        // Slots get a fresh list through ConvertAll rather than the stored list itself.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip = _previousPlayerSlotsEquip.ConvertAll(s => s);
        Debug.Log("[TutorialManager.cs] Destroy TutorialManager.");
    }



    public void CheckLessonPopUp(int index)
    {
        Debug.Log("CHECK SIE WYKONUJE 2 RAZY");
        // Calls for any lesson other than the current one are ignored, so repeated or late calls,
        // such as a second trigger entry, cannot skip lessons. Example: at index 3,
        // CheckLessonPopUp(0) returns at once and CheckLessonPopUp(3) moves on to 4.
        if (acctualLessonIndex != index) return;
        lekcje[index].isComplete = true;
        acctualLessonIndex++;
        // Cleared after the index moves, so Update starts checking the next lesson's goal.
        tutUpdateBool = false;
        // Index 13 means the last lesson is done, and the end pop-up appears after two seconds.
        // Invoke calls by method name, so renaming ShowEndTutorialPopUp breaks it without a
        // compile error.
        if (acctualLessonIndex == 13)
        {
            Invoke("ShowEndTutorialPopUp", 2f);
        }
        else
        {
            if(GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
            {
                ShowTutorialUpPopUp(FScriptsHandler.Instance.m_Canvas.transform, lekcje[acctualLessonIndex].GamePadtitleTranslateKey, lekcje[acctualLessonIndex].GamePadcontentTranslateKey, lekcje[acctualLessonIndex].image, lekcje[acctualLessonIndex].image2);
            } else { 
            ShowTutorialUpPopUp(FScriptsHandler.Instance.m_Canvas.transform, lekcje[acctualLessonIndex].titleTranslateKey, lekcje[acctualLessonIndex].contentTranslateKey, lekcje[acctualLessonIndex].image, lekcje[acctualLessonIndex].image2);
        }
        }
    }

    public void ShowTutorialUpPopUp(Transform canvas_tramsform, string titleKey, string contentKey, Sprite imagecontent, Sprite imagecontent2)
    {
        if (currentTutorialPopUp != null) return;

        currentTutorialPopUp = Instantiate(TutorialPopUp, canvas_tramsform)
            .GetComponent<TutorialPopUpItem>();

        currentTutorialPopUp.titleText.text = LanguageManager.Instance.GetText(titleKey);
        currentTutorialPopUp.contentText.text = LanguageManager.Instance.GetText(contentKey);
        // The picture container is shown only if at least one sprite is given, and each picture
        // slot is switched on separately, so a lesson with only image2 shows just the second slot.
        if (imagecontent != null || imagecontent2 != null)
        {
            currentTutorialPopUp.imageContainer.SetActive(true);
            if (imagecontent != null)
            {
                currentTutorialPopUp.ImageContent1.SetActive(true);
                currentTutorialPopUp.ImageContent1.GetComponent<Image>().sprite = imagecontent;
            }
            if(imagecontent2 != null)
            {
                currentTutorialPopUp.ImageContent2.SetActive(true);
                currentTutorialPopUp.ImageContent2.GetComponent<Image>().sprite = imagecontent2;
            }
        }
        // Clears pending cast inputs and locks movement and look while the pop-up is open;
        // CloseTutorialUpPopUp calls UnFrezzeLook afterwards.
        InputManager.isCastNear = false;
        InputManager.isCastFar = false;
        playermain.firstPersonController.frezzePosition = true;
        playermain.firstPersonController.frezzeRotation = true;
    }

    public void ShowEndTutorialPopUp()
    {
        // The HUD is hidden before the early return, so it stays hidden even if another pop-up is
        // still open.
        FScriptsHandler.Instance.m_HudManager.gameObject.SetActive(false);

        if (currentTutorialPopUp != null) return;

        currentTutorialPopUp = Instantiate(EndTutorialPopUp, FScriptsHandler.Instance.m_Canvas.transform)
            .GetComponent<TutorialPopUpItem>();

        playermain.firstPersonController.frezzePosition = true;
        playermain.firstPersonController.frezzeRotation = true;
        // Shows the mouse cursor for the end pop-up.
        GameManager.Instance.SetMouseCurrsor(true);
    }

    public void CloseTutorialUpPopUp()
    {
        // The HUD comes back even when no pop-up is open.
        FScriptsHandler.Instance.m_HudManager.gameObject.SetActive(true);

        if (currentTutorialPopUp == null) return;

        Destroy(currentTutorialPopUp.gameObject);
        // Clearing the field lets the next Show call open a pop-up.
        currentTutorialPopUp = null;

        playermain.firstPersonController.UnFrezzeLook();
    }

    IEnumerator ShowStartPopUp()
    {
        // The short wait lets Update run first and fetch playermain, which ShowTutorialUpPopUp
        // uses to freeze the player.
        yield return new WaitForSeconds(0.3f);
        if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            ShowTutorialUpPopUp(FScriptsHandler.Instance.m_Canvas.transform, lekcje[0].GamePadtitleTranslateKey, lekcje[0].GamePadcontentTranslateKey, lekcje[0].image, lekcje[0].image2);
        }
        else { 
        ShowTutorialUpPopUp(FScriptsHandler.Instance.m_Canvas.transform, lekcje[0].titleTranslateKey, lekcje[0].contentTranslateKey, lekcje[0].image, lekcje[0].image2);
        }
    }

    /// <summary>
    /// Copies each of the player's gear lists into a new list, then points the save data at the
    /// tutorial kit lists. Calling it twice would store the tutorial kit as the player's own gear.
    /// </summary>
    public void LoadTutorialEQ()
    {
        Debug.Log("[TutorialManager.cs] TutorialManager Start.");
        _previousPlayerRods = new List<GameManager.PlayerData.CRods>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods);
        _previousPlayerReels = new List<GameManager.PlayerData.CReels>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels);
        _previousPlayerLines = new List<GameManager.PlayerData.CLines>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines);
        _previousPlayerLeaders = new List<GameManager.PlayerData.CLeaders>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders);
        _previousPlayerBaits = new List<GameManager.PlayerData.CBaits>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits);
        _previousPlayerHooks = new List<GameManager.PlayerData.CHooks>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks);
        _previousPlayerFloats = new List<GameManager.PlayerData.CFloats>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats);
        _previousPlayerFeeders = new List<GameManager.PlayerData.CFeeders>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders);
        _previousPlayerWeights = new List<GameManager.PlayerData.CWeights>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights);
        _previousPlayerSlotsEquip = new List<GameManager.PlayerData.CSlots>(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip);
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods = PlayerRods;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels = PlayerReels;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines = PlayerLines;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders = PlayerLeaders;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits = PlayerBaits;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks = PlayerHooks;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats = PlayerFloats;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders = PlayerFeeders;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights = PlayerWeights;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip = PlayerSlotsEquip.ConvertAll(s => s);
    }
    private void Start()
    {
        // Gear is swapped before the first pop-up is scheduled.
        LoadTutorialEQ();
        StartCoroutine(ShowStartPopUp());

    }

    /// <summary>
    /// Entry point for other code: blocks Update's checks and completes the current lesson two
    /// seconds later.
    /// </summary>
    public void FishCatchPanelInvoke()
    {
        tutUpdateBool = true; Invoke("CheckLessonPopUpInvoke", 2f);

    }

    /// <summary>
    /// For indices 1 to 11 it passes the current index, which is what CheckLessonPopUp needs in
    /// order to advance; lesson 0 is completed by TutorialTrigger instead.
    /// </summary>
    public void CheckLessonPopUpInvoke()
    {
        Debug.Log("INVOKE SIE WYKONA³");
        if (acctualLessonIndex == 1)
        {
            CheckLessonPopUp(1);
        }
        else if (acctualLessonIndex == 2)
        {
            CheckLessonPopUp(2);
        }
        else if (acctualLessonIndex == 3)
        {
            CheckLessonPopUp(3);
        }
        else if (acctualLessonIndex == 4)
        {
            CheckLessonPopUp(4);
        }
        else if (acctualLessonIndex == 5)
        {
            CheckLessonPopUp(5);
        }
        else if (acctualLessonIndex == 6)
        {
            CheckLessonPopUp(6);
        }
        else if (acctualLessonIndex == 7)
        {
            CheckLessonPopUp(7);
        }
        else if (acctualLessonIndex == 8)
        {
            CheckLessonPopUp(8);
        }
        else if (acctualLessonIndex == 9)
        {
            CheckLessonPopUp(9);
        }
        else if (acctualLessonIndex == 10)
        {
            CheckLessonPopUp(10);
        }
        else if (acctualLessonIndex == 11)
        {
            CheckLessonPopUp(11);
        }
        else if (acctualLessonIndex == 12)
        {
            CheckLessonPopUp(13);
        }
    }

    void Update()
    {
        // Lesson 1 is done when the rod in equipment slot 1 is in hand. It is checked from save
        // data, so it does not need playermain.
        if (tutUpdateBool == false && acctualLessonIndex == 1 && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[1].rod.status == GameManager.PlayerData.CRods.Status.InHand)
        {
            tutUpdateBool = true;
            Invoke("CheckLessonPopUpInvoke", 2f);
        }

        // Keeps playermain in step with FScriptsHandler's current player.
        if (playermain != FScriptsHandler.Instance.m_PlayerMain)
        {
            playermain = FScriptsHandler.Instance.m_PlayerMain;
        }

        // Lesson 2 needs the hook below y = 0 with PhisicsLineOut above 2. Lesson 3 below wants
        // the hook above 0 with no line out, and lesson 4 repeats lesson 2's test with y at or
        // below 0.
        if (playermain != null && playermain.currentRod != null && playermain.currentRod.currentHook != null && !tutUpdateBool && acctualLessonIndex == 2 && playermain.currentRod.currentHook.transform.position.y < 0 && playermain.currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 2)
        {
            tutUpdateBool = true; Invoke("CheckLessonPopUpInvoke", 2f);

        }

        if (tutUpdateBool == false && acctualLessonIndex == 3 && playermain.currentRod != null && playermain.currentRod.currentHook != null && playermain.currentRod.currentHook.transform.position.y > 0 && playermain.currentRod.fishingLine.currentLineHandler.PhisicsLineOut == 0)
        {
            tutUpdateBool = true; Invoke("CheckLessonPopUpInvoke", 2f);
        }

        if (tutUpdateBool == false && acctualLessonIndex == 4 && playermain.currentRod != null && playermain.currentRod.currentHook != null && playermain.currentRod.currentHook.transform.position.y <= 0 && playermain.currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 2)
        {
            tutUpdateBool = true;
            Invoke("CheckLessonPopUpInvoke", 2f);
        }

        // Lessons 5, 6, 7 and 10 complete at once, without the two-second delay. Lesson 5 needs a
        // fish in the fight that is not yet hooked, 6 any fish in the fight, and 7 and 10 an
        // existing catch panel.
        if (tutUpdateBool == false && acctualLessonIndex == 5 && playermain.currentRod != null && playermain.currentRod.currentHook != null && playermain.currentRod.currentHook.transform.position.y <= 0 && FishEntity.CurrentFishInFight && !FishEntity.CurrentFishInFight.IsHooked)
        {
            tutUpdateBool = true; CheckLessonPopUpInvoke();
        }

        if (tutUpdateBool == false && acctualLessonIndex == 6 && playermain.currentRod != null && playermain.currentRod.currentHook != null && playermain.currentRod.currentHook.transform.position.y <= 0 && FishEntity.CurrentFishInFight)
        {
            tutUpdateBool = true; CheckLessonPopUpInvoke();
        }

        if (tutUpdateBool == false && acctualLessonIndex == 7 && GameManager.Instance.fishCatchPanel != null)
        {
            tutUpdateBool = true; CheckLessonPopUpInvoke();
        }

        // Lesson 8 needs the rod in equipment slot 0 in hand; lesson 9 then checks the lure rather
        // than the hook.
        if (tutUpdateBool == false && acctualLessonIndex == 8 && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[0].rod.status == GameManager.PlayerData.CRods.Status.InHand)
        {
            tutUpdateBool = true;
            Invoke("CheckLessonPopUpInvoke", 2f);
        }

        if (playermain && playermain.currentRod != null && playermain.currentRod.currentLure != null && tutUpdateBool == false && acctualLessonIndex == 9 && playermain.currentRod.currentLure.transform.position.y <= 0 && playermain.currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 2)
        {
            tutUpdateBool = true;
            Invoke("CheckLessonPopUpInvoke", 2f);
        }

        if (tutUpdateBool == false && acctualLessonIndex == 10 && GameManager.Instance.fishCatchPanel != null)
        {
            tutUpdateBool = true;
            CheckLessonPopUpInvoke();

        }
    }

}
