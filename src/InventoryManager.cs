/*
 * Controls which equipped slot's rod the player holds. Update turns slot key presses into
 * nextShowSlotIndex and checks the request against the boat seat, rod-support changes, slot status
 * and tournament level limits. It then hides, swaps or spawns a rod. CreateRodInHand builds the
 * rod from the saved slot and creates and links its reel, float, feeder, hook, bait, line and
 * weight. currentShowSlotIndex is the shown slot (-1 for none) and is the index for every
 * PlayerSlotsEquip status write, so it must be set before those calls. Each hand change raises the
 * static OnRodInHandChange, whose handler stamps the shared time that IsInventoryChanging reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameManager;
using static FRod;

public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// Slot whose rod is in hand, or -1. It is set before a spawn and cleared by hide, drop,
    /// reassign of an incomplete slot, or a failed spawn.
    /// </summary>
    int currentShowSlotIndex = -1;
    /// <summary>
    /// Pending slot request, -1 for none. Update consumes it, but a swap or a blocked GetRodInHand
    /// leaves it set, so the request is tried again on later frames.
    /// </summary>
    [HideInInspector]
    public int nextShowSlotIndex = -1;
    /// <summary>
    /// Accessory item ID waiting to be placed by Update, -1 for none. It stays pending while a rod
    /// is held.
    /// </summary>
    public int assignAccesoryId = -1;
    /// <summary>
    /// Paired with assignAccesoryId and turned into the player item index that the spawned support
    /// keeps.
    /// </summary>
    public int assignAccesoryUniqueID = -1;
    /// <summary>
    /// Static, so every instance shares one timestamp, written whenever any hand change is raised.
    /// </summary>
    private static float lastInventoryChangeTime;
    FPlayer playerMain;
    /// <summary>
    /// Request to rebuild the held rod. Update consumes it only while a slot is shown, otherwise
    /// the flag waits.
    /// </summary>
    public bool reAssignRod;
    /// <summary>
    /// Rod support spawned by ShowAccesoriesOnScene. It is removed through DestroySupport before a
    /// new one replaces it.
    /// </summary>
    public GameObject currentAccesory;
    /// <summary>
    /// Raised with the rod now in hand, or with null when the hand empties (hide, drop, reassign).
    /// </summary>
    public static event System.Action<FRod> OnRodInHandChange;
    /// <summary>
    /// True for two seconds after the last hand change. For a change at t=10, it is true at 11.5
    /// and false at 12, since 12-10 is not below 2.
    /// </summary>
    public static bool IsInventoryChanging { get { return Time.time - lastInventoryChangeTime < 2f; } }

    void Start()
    {
        // Update refreshes this reference each frame, so a null here is only retried, never fatal.
        playerMain = FScriptsHandler.Instance.m_PlayerMain;
        if (playerMain)
        {
            // Done once at start, so later player movement does not move the audio object.
            GameObject.Find("MasterAudio").transform.position = FScriptsHandler.Instance.PlayerTransformPoint.position; // for audio surround
        }
    }

    void Update()
    {
        // The frame in which the player is first found only stores it. Input handling starts on
        // the next frame.
        if (!playerMain)
        {
            playerMain = FScriptsHandler.Instance.m_PlayerMain;
        }
        else
        {
            if (playerMain != FScriptsHandler.Instance.m_PlayerMain)
            {
                playerMain = FScriptsHandler.Instance.m_PlayerMain;
            }

            // Input building
            if (InputManager.isShowSlot0)
            {
                // While the current rod is in use, any slot key ends the whole Update for this
                // frame, so accessory placement waits too. If several keys come in one frame, the
                // later check wins: keys 1 and 3 together leave nextShowSlotIndex at 3.
                if (playerMain.currentRod && playerMain.currentRod.CheckIsInUse()) return;
                nextShowSlotIndex = 0;
            }
            if (InputManager.isShowSlot1)
            {
                if (playerMain.currentRod && playerMain.currentRod.CheckIsInUse()) return;
                nextShowSlotIndex = 1;
            }
            if (InputManager.isShowSlot2)
            {
                if (playerMain.currentRod && playerMain.currentRod.CheckIsInUse()) return;
                nextShowSlotIndex = 2;
            }
            if (InputManager.isShowSlot3)
            {
                if (playerMain.currentRod && playerMain.currentRod.CheckIsInUse()) return;
                nextShowSlotIndex = 3;
            }
            if (InputManager.isShowSlot4)
            {
                if (playerMain.currentRod && playerMain.currentRod.CheckIsInUse()) return;
                nextShowSlotIndex = 4;
            }

            // A rod support or boat rod support that is changing cancels the pending request
            // instead of delaying it.
            if (RodSupport.IsRodSupportChanging || BoatRodSupport.IsBoatRodSupportChanging)
            {
                nextShowSlotIndex = -1;
                return;
            }

            // While a character sits at seat index 1 of the boat, a request is dropped with a
            // popup, even one that would only hide the rod.
            if (nextShowSlotIndex >= 0 && Boat.Instance && Boat.Instance.currentPlayerCharacter && Boat.Instance.currentSitPointIndex == 1)
            {
                string message = LanguageManager.Instance.GetText("ROD_BLOCK_DURING_BOAT_STEERING");
                GameManager.Instance.ShowMessagePopup(message, FScriptsHandler.Instance.m_Canvas.transform, false, true);
                nextShowSlotIndex = -1;
                return;
            }

            if (reAssignRod)
            {
                // Rebuilding needs a shown slot. With none, reAssignRod stays true until a slot is
                // shown.
                if (currentShowSlotIndex > -1)
                {
                    reAssignRod = false;
                    StartCoroutine(ReAssignRod());
                }
            }

            if (nextShowSlotIndex != -1)
            {
                // -1 lets the request go on. Any other value ends it here.
                int statusId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[nextShowSlotIndex].CheckSlotAndRod();
                // Status 2 shows the empty message and 0 or 1 show the damaged one. Any other non
                // -1 value clears the request with no popup.
                if (statusId != -1)
                {
                    Debug.Log("statusId: " + statusId);
                    if (statusId == 2)
                    {
                        string message = LanguageManager.Instance.GetText("SET_EMPTY");
                        GameManager.Instance.ShowMessagePopup(message, FScriptsHandler.Instance.m_Canvas.transform, false, true);
                    }
                    if (statusId == 0 || statusId == 1)
                    {
                        string message = LanguageManager.Instance.GetText("SET_DAMAGED");
                        GameManager.Instance.ShowMessagePopup(message, FScriptsHandler.Instance.m_Canvas.transform, false, true);
                    }
                    nextShowSlotIndex = -1;
                    return;
                }

                // tournament only players rod can be used
                if (GameManager.Instance.currentSceneLoadedType == GameManager.SceneLoadedType.Tournament)
                {
                    // Only Players-type tournaments limit equipment level. A slot passes only if
                    // each level it reports lies within levelRange.
                    if (TournamentManager.Instance.currentPlayTournament.tournamentType == TournamentManager.TournamentContentType.Players)
                    {
                        PlayerData.CSlots slot = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[nextShowSlotIndex];
                        Array allItemTypes = Enum.GetValues(typeof(ItemType));
                        Vector2 minMaxlevelRange = TournamentManager.Instance.currentPlayTournament.levelRange;
                        foreach (ItemType item in allItemTypes)
                        {
                            int eqLevel = slot.GetEquipmentLevel(item);

                            // -1 from GetEquipmentLevel means that item type is not checked.
                            if (eqLevel != -1)
                            {
                                // With levelRange (3,7), a level-2 line fails as too low and a
                                // level-8 reel as too high. The first failing type in enum order
                                // names the item in the popup and ends the request.
                                if (eqLevel < minMaxlevelRange.x || eqLevel > minMaxlevelRange.y)
                                {
                                    string errorMessage = LanguageManager.Instance.GetText(item.ToString().ToUpper());
                                    if (eqLevel < minMaxlevelRange.x)
                                    {
                                        errorMessage = LanguageManager.Instance.GetText("EQUIPMENT_LEVEL_TOO_LOW") + " - " + errorMessage;
                                    }
                                    else
                                    {
                                        errorMessage = LanguageManager.Instance.GetText("EQUIPMENT_LEVEL_TOO_HIGH") + " - " + errorMessage;
                                    }

                                    GameManager.Instance.ShowMessagePopup(errorMessage, FScriptsHandler.Instance.m_Canvas.transform, false, true);
                                    nextShowSlotIndex = -1;
                                    return;
                                }
                            }
                        }
                    }
                }

                // Pressing the shown slot again hides the rod and consumes the request. If HideRod
                // returns early, the press is simply lost.
                if (currentShowSlotIndex == nextShowSlotIndex)
                {
                    HideRod();
                    nextShowSlotIndex = -1;
                }
                else if (currentShowSlotIndex != -1)
                {
                    // Switching slots takes two frames. This frame hides the current rod and keeps
                    // nextShowSlotIndex, and once currentShowSlotIndex is -1 a later frame reaches
                    // GetRodInHand.
                    HideRod();
                }
                else
                {
                    GetRodInHand(nextShowSlotIndex);
                }
            }

            // Placement runs after the rod logic and is retried each frame while
            // ShowAccesoriesOnScene refuses it.
            if (assignAccesoryId > -1)
            {
                ShowAccesoriesOnScene(assignAccesoryId, assignAccesoryUniqueID);
            }
        }
    }

    private void OnEnable()
    {
        // The event is static, so each enabled instance subscribes its own handler and must remove
        // it on disable.
        OnRodInHandChange += InventoryManager_OnRodInHandChange;
    }

    private void OnDisable()
    {
        OnRodInHandChange -= InventoryManager_OnRodInHandChange;
    }

    private void OnDestroy()
    {
        // Destroying the manager puts every slot's rod back to InEquip, whatever state it held
        // (InHand, InOut).
        for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip.Count; i++)
        {
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[i].rod.status = PlayerData.CRods.Status.InEquip;
        }

        // Clearing the cast flags stops a cast input from carrying over after the manager is gone.
        InputManager.isCastFar = false;
        InputManager.isCastNear = false;
        UnUseAccesories();
    }

    private void InventoryManager_OnRodInHandChange(FRod rod)
    {
        // Unity's Time.time, so IsInventoryChanging measures scaled game time.
        lastInventoryChangeTime = Time.time;
    }

    void ShowAccesoriesOnScene(int gameAccesoryID, int assignAccesoryUniqueID)
    {
        // Returns without clearing assignAccesoryId, so Update keeps retrying the placement until
        // the rod is put away.
        if (playerMain.currentRod) return; // block accesories while rod is held in hand

        int listID = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Accesories, gameAccesoryID);
        // Only rod supports are spawned. Any other accessory type just has its request cleared
        // below.
        if (GameManager.Instance.gameAccesories[listID].type == GameManager.GameAccesories.Type.RodSupport) // rodsupport
        {
            if (currentAccesory)
            {
                currentAccesory.GetComponent<RodSupport>().DestroySupport();
            }

            currentAccesory = Instantiate(GameManager.Instance.gameAccesories[listID].GetModelPrefab());
            // The support keeps the index of the player's item found by unique ID, not the
            // game-table index.
            currentAccesory.GetComponent<RodSupport>().indexId = GameManager.Instance._playerData.GetPlayerItemIndexByUniqueId(GameManager.ItemType.Accesories, assignAccesoryUniqueID);
        }

        // Cleared after both branches, so each request is handled once.
        assignAccesoryId = -1;
    }

    void UnUseAccesories()
    {
        // Marks every owned accessory as not in use and resets its three signalizer slot IDs to
        // -1.
        for (int i = 0; i < SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
        {
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].isUse = false;
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].signalizerSlotUniqid_1 = -1;
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].signalizerSlotUniqid_2 = -1;
            SaveDataManager.Instance.GetCurrentPlayerData().PlayerAccessories[i].signalizerSlotUniqid_3 = -1;
        }
    }

    IEnumerator ReAssignRod()
    {
        // The rod leaves the avatar at once and listeners get null before the wait.
        playerMain.FullBodyAvatar.HideRod(true);
        OnRodInHandChange?.Invoke(null);

        // currentShowSlotIndex is read after the 1.5 s wait, so the rod is rebuilt for whatever
        // slot is current then.
        yield return new WaitForSeconds(1.5f);

        // Only a slot whose status is Completed gets its rod back. Otherwise the hand stays empty
        // and the shown index is cleared.
        if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].status == PlayerData.CSlots.Status.Completed)
        {
            GetRodInHand(currentShowSlotIndex);
        }
        else
        {
            currentShowSlotIndex = -1;
        }

        Debug.Log("Reassign rod");
    }

    void GetRodInHand(int slot_id)
    {
        // A rod still in hand blocks the spawn. The request is put back into nextShowSlotIndex and
        // the shown index cleared, so Update retries every frame until currentRod is null.
        if (playerMain.currentRod != null)
        {
            Debug.Log("rod error");
            currentShowSlotIndex = -1;
            nextShowSlotIndex = slot_id;
            return;
        }

        // Set before CreateRodInHand, which reads it for every slot lookup.
        currentShowSlotIndex = slot_id;
        nextShowSlotIndex = -1;

        // The event fires only after a successful build. A failed build clears the shown index
        // again.
        if (CreateRodInHand())
        {
            OnRodInHandChange?.Invoke(playerMain.assignRod);
        }
        else
        {
            currentShowSlotIndex = -1;
        }
    }
    bool CreateRodInHand()
    {
        Debug.Log("CreateRodInHand index:" + currentShowSlotIndex);
        // Without a shown slot there is no saved loadout to build from.
        if (currentShowSlotIndex == -1) return false;

        GameObject currentRodPrefabGameModel = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].GetPrefabModel(GameManager.ItemType.Rod);

        if (currentRodPrefabGameModel == null)
        {
            return false;
        }

        // The rod is created at the avatar's rod joint under this manager. If the prefab has no
        // FRod, the method returns false below.
        FRod rodScript = Instantiate(currentRodPrefabGameModel, playerMain.FullBodyAvatar.RodJoiner.position, playerMain.FullBodyAvatar.RodJoiner.rotation, this.transform).GetComponent<FRod>();
        if (rodScript)
        {
            playerMain.assignRod = rodScript;
            playerMain.FullBodyAvatar.ShowRod(true);

            // Stored on the rod so GetRodToHand can restore the slot when a dropped rod is picked
            // up.
            rodScript.indexOfslot = currentShowSlotIndex;

            //set the rod values per gameobject
            int rodGameId = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Rod, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].rod.ID);
            rodScript.maxRodStrength = GameManager.Instance.gameRods[rodGameId].strength;
            rodScript.action = GameManager.Instance.gameRods[rodGameId].action;
            rodScript.throwForceMaxPower = GameManager.Instance.gameRods[rodGameId].maxRange;
            // Near-cast power is 70% of the rod's maximum range, e.g. maxRange 40 gives 28.
            rodScript.throwForceMaxNearPower = GameManager.Instance.gameRods[rodGameId].maxRange * .7f; //recalculate range

            // Only the three listed methods set rodType. Any other method keeps the prefab's
            // value.
            switch (SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].method)
            {
                case PlayerData.CSlots.Method.Float:
                    rodScript.rodType = RodType.Float;
                    break;
                case PlayerData.CSlots.Method.Spinning:
                    rodScript.rodType = RodType.Spinning;
                    break;
                case PlayerData.CSlots.Method.Feeder:
                    rodScript.rodType = RodType.Feeder;
                    break;
            }

            // Each attachment is created only if the saved slot has that item, and is linked to
            // the rod so the rod can reach it.
            if (!SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].reel.isNull)
            {
                // Spawn reel dress
                FReel reelScript = Instantiate(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].GetPrefabModel(GameManager.ItemType.Reel),
                rodScript.reelContainer.position, rodScript.reelContainer.rotation, this.transform).GetComponent<FReel>();

                int reelGameid = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Reel, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].reel.ID);
                reelScript.maxReelStrength = GameManager.Instance.gameReels[reelGameid].strength;
                // Strength comes from the game's reel table. Speed and drag come from the player's
                // saved reel settings.
                reelScript.reelingSpeed = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].reel.currentSpeed;
                reelScript.reelingDrag = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].reel.currentDrag;
                rodScript.assignReel = reelScript;

                Debug.Log("Create reel index:" + reelGameid);
            }

            if (!SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].ffloat.isNull)
            {
                GameObject floatPrefab = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].GetPrefabModel(GameManager.ItemType.Float);
                // The float is linked only if the prefab carries FFloat.
                if (Instantiate(floatPrefab, this.transform).TryGetComponent<FFloat>(out FFloat floatScript))
                {
                    int floatGameId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Float, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].ffloat.ID);
                    floatScript.floatDisplacement = GameManager.Instance.gameFloats[floatGameId].displacement;

                    // A saved depth is restored only above 0.2. A saved 0.15 keeps the prefab
                    // depth, while 1.5 becomes newDeepth.
                    if(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].ffloat.lastSetGroundValue > .2)
                    {
                        floatScript.newDeepth = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].ffloat.lastSetGroundValue; 
                    }

                    rodScript.assignFloat = floatScript;
                    Debug.Log("Create float " + floatPrefab.name);
                }
            }

            if (!SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].feeder.isNull)
            {
                FFeeder feederScript = Instantiate(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].GetPrefabModel(GameManager.ItemType.Feeder), this.transform).GetComponent<FFeeder>();
                rodScript.assignFeeder = feederScript;
                Debug.Log("Create feeder");
            }

            //hook or bait prefab should have FHook script or FLure script or FBait script
            if (!SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].hook.isNull)
            {
                FHook hookScript = Instantiate(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].GetPrefabModel(GameManager.ItemType.Hook), this.transform).GetComponent<FHook>();
                hookScript.gameID = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].hook.ID;
                rodScript.assignHook = hookScript;

                Debug.Log("Create hook");
            }
            if (!SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].bait.isNull)
            {
                GameObject baitModelPrefab = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].GetPrefabModel(GameManager.ItemType.Bait);
                GameObject baitInstantObj = Instantiate(baitModelPrefab, this.transform);
                int baitGameId = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].bait.ID;
                // One bait instance can register as a lure, as a bait, as both or as neither,
                // depending on its components. Both get the same game ID.
                if (baitInstantObj.TryGetComponent<FLure>(out FLure lureScript))
                {
                    lureScript.gameID = baitGameId;
                    rodScript.assignLure = lureScript;

                }
                if (baitInstantObj.TryGetComponent<FBait>(out FBait baitScript))
                {
                    baitScript.gameID = baitGameId;
                    rodScript.assignBait = baitScript;
                }
                Debug.Log("Create bait");
            }

            if (!SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].line.isNull)
            {
                GameObject fishingLinePrefab = Instantiate(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].GetPrefabModel(GameManager.ItemType.Line), rodScript.transform);
                // The line is parented to the rod, then its world position is set to the origin.
                fishingLinePrefab.transform.position = Vector3.zero;

                if (fishingLinePrefab.TryGetComponent<FLine>(out FLine lineScript))
                {
                    // The saved line ID is mapped to an index into gameLines, and that entry's
                    // strength is copied to the line.
                    int lineGameId = GameManager.Instance._playerData.GetGameItemIndexByItemId(GameManager.ItemType.Line, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].line.ID);
                    lineScript.strength = GameManager.Instance.gameLines[lineGameId].strength;
                    rodScript.assignLine = lineScript;
                    Debug.Log("Create line");
                }
            }

            if (!SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].weight.isNull)
            {
                FWeight weightScript = Instantiate(SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].GetPrefabModel(GameManager.ItemType.Weight), this.transform).GetComponent<FWeight>();
                int weightGameId = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Weight, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].weight.ID);
                weightScript.weight = GameManager.Instance.gameWeights[weightGameId].weight;
                rodScript.assignWeight = weightScript;

                Debug.Log("Create weight");
            }

            // True even when some attachments are missing. Only the rod itself must exist.
            return true;
        }
        return false;
    }

    public FRod DropRod(Transform newParent) // return master rod script
    {
        if (playerMain.currentRod == null) return null;

        // The status is written before currentShowSlotIndex is cleared, because the write needs
        // that index.
        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].rod.status = PlayerData.CRods.Status.InOut;
        playerMain.currentRod.transform.SetParent(newParent);
        playerMain.currentRod.transform.localPosition = Vector3.zero;
        playerMain.currentRod.transform.localEulerAngles = Vector3.zero;

        currentShowSlotIndex = -1;

        // The reference is kept before currentRod is nulled, so the caller still gets the dropped
        // rod.
        FRod rod = playerMain.currentRod;

        playerMain.currentRod.currentPlayer = null;
        playerMain.currentRod = null; // remove reference


        Debug.Log("Drop Rod on " + newParent.name);

        // Listeners get null because the hand is now empty, even though the rod still exists under
        // newParent.
        OnRodInHandChange?.Invoke(null);

        return rod;
    }

    public void GetRodToHand(FRod newRod)
    {
        // Does nothing if a rod is already held. There is no queueing as in GetRodInHand.
        if (playerMain.currentRod != null) return;

        playerMain.assignRod = newRod;
        // Uses the slot index the rod got in CreateRodInHand, which lets a dropped rod return to
        // its own slot.
        currentShowSlotIndex = newRod.indexOfslot;

        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].rod.status = PlayerData.CRods.Status.InHand;
        OnRodInHandChange?.Invoke(playerMain.assignRod);
    }

    /// <summary>
    ///  Hide functions
    /// </summary>
    public void HideRod()
    {
        // Hiding is refused without a rod or line, with any line paid out (above 0), or while
        // rotation is frozen. In those cases currentShowSlotIndex stays as it was.
        if (playerMain.currentRod == null) return;
        if (playerMain.currentRod.fishingLine == null) return;
        if (playerMain.currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 0f) return;
        if (playerMain.firstPersonController.frezzeRotation) return;

        // Status goes back to InEquip before the index is cleared, since the write needs the
        // index.
        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].rod.status = PlayerData.CRods.Status.InEquip;
        playerMain.FullBodyAvatar.HideRod(true);

        currentShowSlotIndex = -1;

        OnRodInHandChange?.Invoke(null);

        Debug.Log("Hide Rod");
    }

    public void SetIndexSlotOfRod(int slot_id)
    {
        // Sets the shown slot directly, with no spawn, status change or event.
        currentShowSlotIndex = slot_id;
    }

    public void CutItems()
    {
        // Needs a shown slot, because -1 is not a valid index into PlayerSlotsEquip.
        SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currentShowSlotIndex].SubLastLeaderItemsByCut(GameManager.ItemType.Bait, null);
    }
}
