/*
 * Keeps the progress part of the current player's record. It covers item index lookups, play-time
 * and boost countdown text, cash, experience and quest points, fish-net levelling, aquarium
 * storage and growth, trophy records, and quest rerolls and rewards. Most methods read and write
 * the record returned by Singleton<SaveDataManager>.Instance.GetCurrentPlayerData(), while item
 * catalogues, fish data and the fish-net tables come from GameManager.instance or the enclosing
 * class. Several entry points return early while currentPlayerProfileIndex is -1 or server time is
 * not yet updated, and sandbox mode skips cash and experience changes and achievement unlocks.
 * Aquarium growth depends on AquariumsTimer stamping LastAquariumUpdateTime after each pass, so
 * the next pass measures only the seconds since then.
 */
using System;
using System.Runtime.CompilerServices;
using Firesplash.UnityAssets.SocketIO;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = System.Random;

public partial class GameManager : MonoBehaviour
{
#region DATA

public partial class PlayerData
{
    /// <summary>
    /// Maps a catalogue item id to its position in the GameManager.instance array for that item
    /// type, for example gameRods with ids {3, 7, 9} and itemId 7 gives 1; the result is -1 when no
    /// entry has the id.
    /// </summary>
    public int GetGameItemIndexByItemId(ItemType itemType, int itemId)
    {
        int result = -1;
        // Every case walks a different catalogue array but compares the same id field, so an
        // ItemType value with no case here falls through with the result still -1.
        switch (itemType)
        {
            case ItemType.Rod:
                for (var i = 0; i < GameManager.instance.gameRods.Length; i++)
                {
                    if (GameManager.instance.gameRods[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;
            case ItemType.Reel:
                for (var i = 0; i < GameManager.instance.gameReels.Length; i++)
                {
                    if (GameManager.instance.gameReels[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;
            case ItemType.Line:
                for (var i = 0; i < GameManager.instance.gameLines.Length; i++)
                {
                    if (GameManager.instance.gameLines[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;
            case ItemType.Leader:
                for (var i = 0; i < GameManager.instance.gameLeaders.Length; i++)
                {
                    if (GameManager.instance.gameLeaders[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;
            case ItemType.Float:
                for (var i = 0; i < GameManager.instance.gameFloats.Length; i++)
                {
                    if (GameManager.instance.gameFloats[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;

            case ItemType.Hook:
                for (var i = 0; i < GameManager.instance.gameHooks.Length; i++)
                {
                    if (GameManager.instance.gameHooks[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;

            case ItemType.Bait:
                for (var i = 0; i < GameManager.instance.gameBaits.Length; i++)
                {
                    if (GameManager.instance.gameBaits[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;
            
            case ItemType.Feeder:
                for (var i = 0; i < GameManager.instance.gameFeeders.Length; i++)
                {
                    if (GameManager.instance.gameFeeders[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;
            
            case ItemType.Weight:
                for (var i = 0; i < GameManager.instance.gameWeights.Length; i++)
                {
                    if (GameManager.instance.gameWeights[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;
            
            case ItemType.Accesories:
                for (var i = 0; i < GameManager.instance.gameAccesories.Length; i++)
                {
                    if (GameManager.instance.gameAccesories[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;
            
            case ItemType.Groundbaits:
                for (var i = 0; i < GameManager.instance.gameGroundbaits.Length; i++)
                {
                    if (GameManager.instance.gameGroundbaits[i].id == itemId)
                    {
                        result = i;
                    }
                }
                break;
        }
        return result;
    }
    
    /// <summary>
    /// Unlike the catalogue lookup above, this searches the player's owned lists by the per-copy
    /// uniqueId. It returns the first matching position, which indexes lists such as PlayerRods and
    /// not the game catalogue, or -1 when nothing matches or the type has no case.
    /// </summary>
    public int GetPlayerItemIndexByUniqueId(ItemType itemType, int uniqueItemId)
    {
        // The cases differ only in which list of the current player record they scan;
        // ItemType.Accesories is paired with the PlayerAccessories list.
        switch (itemType)
        {
            case ItemType.Rod:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Reel:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerReels[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Line:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLines[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Leader:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLeaders[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;
            case ItemType.Float:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFloats[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;

            case ItemType.Hook:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerHooks[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;

            case ItemType.Bait:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerBaits[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;
            
            case ItemType.Feeder:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFeeders[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;
            
            case ItemType.Weight:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeights[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;
            
            case ItemType.Accesories:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAccessories[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;
            
            case ItemType.Groundbaits:
                for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerGroundbaits.Count; i++)
                {
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerGroundbaits[i].uniqueId == uniqueItemId)
                    {
                        return i;
                    }
                }
                break;
        }
        return -1;
    }
    
    //-----------------------------------------------------------------
    // CURRENCIES
    
    public void UpdateGameTime()
    {
        // Play time is not counted while currentPlayerProfileIndex is -1, so frames spent with no
        // profile selected are dropped rather than added later.
        if (currentPlayerProfileIndex == -1)
        {
            return;
        }
        // Time.deltaTime is the seconds since the previous frame, so calling this once per frame
        // makes GameTime a running total in seconds; sixty frames at 60 fps add about 1.0.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameTime += Time.deltaTime;
    }

    public int GetGameTimeInSeconds()
    {
        // Rounds the float total to whole seconds, for example 125.6 gives 126.
        return Mathf.RoundToInt(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameTime);
    }

    public string GetGameTime()
    {
        // Splits a second count into hour, minute and second parts, each padded to two digits, for
        // example 3725 seconds gives "01h 02min 05sec".
        TimeSpan ts = TimeSpan.FromSeconds(GetTimestamp());
        string formattedDate = $"{ts.Hours:00}h {ts.Minutes:00}min {ts.Seconds:00}sec";
        return formattedDate;
    }

    public string GetExpBoostTime()
    {
        // TimeBoostExp is read as remaining seconds. While it is positive, the text is minutes and
        // seconds joined by a colon, for example 125 gives "02:05"; zero or below gives the
        // localized BOOST_INACTIVE text.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp > 0)
        {
            return GameManager.Instance._playerData.GetExpBoostTimeMin() + ":" + GameManager.Instance._playerData.GetExpBoostTimeSec();
        }
        else
        {
            return LanguageManager.Instance.GetText("BOOST_INACTIVE");
        }
    }
    
    public string GetExpBoostTimeMin()
    {
        // Whole minutes come from dividing the seconds by 60 and truncating, padded with a leading
        // zero below 10: 125 gives "02", 605 gives "10", and 6000 gives "100", since nothing caps
        // the width.
        if ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp / 60.0f) < 10)
        {
            return "0" + ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp / 60.0f)).ToString();
        }
        else
        {
            return ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp / 60.0f)).ToString();
        }
    }

    public string GetExpBoostTimeSec()
    {
        // Seconds are the float remainder after whole minutes, truncated, so 125.7 gives 5.7, then
        // 5, then "05"; remainders of 10 to 59 are returned without padding.
        if ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp % 60.0f) < 10 )
        {
            return "0" + ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp % 60.0f)).ToString();
        }
        if ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp % 60.0f) == 0)
        {
            return "00";
        }
        return ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp % 60.0f)).ToString();
    }
    
    public string GetCashBoostTime()
    {
        // Same countdown text as the experience boost, built from TimeBoostCash instead.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash > 0)
        {
            return GameManager.Instance._playerData.GetCashBoostTimeMin() + ":" + GameManager.Instance._playerData.GetCashBoostTimeSec();
        }
        else
        {
            return LanguageManager.Instance.GetText("BOOST_INACTIVE");
        }
    }
    
    public string GetCashBoostTimeMin()
    {
        // Whole minutes of the cash boost, truncated and zero-padded below 10, for example 59
        // seconds gives "00".
        if ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash / 60.0f) < 10)
        {
            return "0" + ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash / 60.0f)).ToString();
        }
        else
        {
            return ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash / 60.0f)).ToString();
        }
    }
    
    public string GetCashBoostTimeSec()
    {
        // Remaining seconds of the cash boost after whole minutes, truncated and padded below 10,
        // for example 61.9 gives "01".
        if ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash % 60.0f) < 10 )
        {
            return "0" + ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash % 60.0f)).ToString();
        }
        if ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash % 60.0f) == 0)
        {
            return "00";
        }
        return ((int) (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash % 60.0f)).ToString();
    }
    
    /// <summary>
    /// cash
    /// </summary>
    /// <param name="value"></param>
    public bool AddSubPlayerCashValue(float value)
    {
        // In sandbox mode the call reports success without touching the balance, so purchases
        // there cost nothing.
        if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            return true;
        }
        
        // A negative value is a spend that is refused with false and no change when the balance is
        // lower than the amount. Cash 10 with value -12.5 returns false, cash 20 ends at 7.5, and
        // spending the exact balance is allowed because the test is strict.
        if (value < 0)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash < Mathf.Abs(value))
            {
                return false;
            }
            else
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash += value;
            }
        }
        else
        {
            // Zero and positive values are credited with no upper limit.
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash += value;
        }
        Debug.Log(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash.ToString()+" value: "+value);
        // Rounds the balance to two decimals after every change so float drift does not pile up,
        // for example 7.499 becomes 749.9, then 750, then 7.5; Mathf.Round sends exact halves to
        // the even neighbour.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash = (Mathf.Round(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerCash * 100)) / 100;

        return true;
    }

    /// <summary>
    /// exp
    /// </summary>
    /// <param name="value"></param>
    public void AddSubPlayerExp(float value)
    {
        // Sandbox mode leaves experience unchanged and also skips the CheckLevel call at the end.
        if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            return;
        }
        
        // While the experience boost has time left, the gain is raised by a quarter and the whole
        // total is rounded. Exp 100 plus value 10 adds 12.5, giving 112.5, which System.Math.Round
        // sends to the even 112.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp > 0)
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerExp += value+(value * 0.25f);
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerExp = (float) System.Math.Round(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerExp);
        }
        else
        {
            // Without a boost the value is added unrounded, so fractional experience can stay in
            // the total.
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerExp += value;
        }
        // Runs after either branch, so every non-sandbox change, including negative ones, is
        // checked against the level rules.
        CheckLevel();
    }

    /// <summary>
    /// quests
    /// </summary>
    /// <param name="value"></param>
    public void AddSubPlayerQuestPoints(int value)
    {
        // Adds directly with no cap or sandbox test, unlike GetRewardFromQuest, which stops quest
        // points at PointsCap; negative values subtract.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints += value;
    }

    /// <summary>
    /// ranking points
    /// </summary>
    /// <param name="value"></param>
    public void AddSubPlayerRankingPoints(int value)
    {
        // Ranking points change by the signed value with no lower or upper bound applied here.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRankingPoints += value;
    }
    
    //-----------------------------------------------------------------
    // FISH NET
    
    public void AddFishNetExp(float fishWeight)
    {
        // PlayerFishNetLevel is used as 1-based: level n reads fishNetMaxExp[n - 1], and gains
        // stop once the level reaches the table length. With five thresholds, levels 1 to 4 can
        // still rise and level 5 returns here.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel >= fishNetMaxExp.Length)
        {
            Debug.Log("Siatka osiągneła maxymalny poziom");
            return;
        }

        // Experience is a quarter of the fish weight rounded up, or half with the lure_master_5p
        // skill. A 7.3 weight gives 1.825, rounded up to 2, or 3.65 rounded up to 4 with the
        // skill.
        var percent = 0.25f;
        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Skills.lure_master_5p))
        {
            percent = 0.5f;
        }
        var expValue = Mathf.Ceil(fishWeight * percent);
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetExp += (int)expValue;
        
        var playerLvl = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel - 1;
        // At most one level is gained per call, and the surplus carries over. Exp 95 plus 8
        // against a threshold of 100 leaves 3 and raises the level by one, and any surplus above
        // the next threshold waits for a later call.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetExp >= fishNetMaxExp[playerLvl])
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetExp = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetExp - fishNetMaxExp[playerLvl];
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel++;
            Debug.Log("Fish net new level "+Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel);
        }
    }

    /// <summary>
    /// Sums the weights of the fish in the net, returning 0 for an empty net.
    /// </summary>
    private float CountFishWeightInFishNet()
    {
        float result = 0;
        for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Count; i++)
        {
            result += Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].weight;
        }
        return result;
    }
    
    /// <summary>
    /// Free space is the current level's capacity minus the stored weight, floored at 0. Capacity
    /// 50 with 53 stored gives 0, not -3.
    /// </summary>
    private float GetFreeSpacesInFishNet()
    {
        var fishNetLvl = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel-1;
        float result = fishNetCapacity[fishNetLvl] - CountFishWeightInFishNet();
        if (result < 0)
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Returns 0 when no profile is selected; otherwise it returns the capacity for the current
    /// 1-based level.
    /// </summary>
    public float GetFishNetCapacity()
    {
        if (currentPlayerProfileIndex == -1)
        {
            return 0;
        }
        var fishNetLvl = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel-1;
        return fishNetCapacity[fishNetLvl];
    }
    
    /// <summary>
    /// Using the 1-based level directly as the index returns the following level's capacity. At the
    /// top level it falls back to the last entry, so with capacities {10, 20, 40}, level 2 and
    /// level 3 both give 40.
    /// </summary>
    public float GetFishNetNextCapacity()
    {
        if (currentPlayerProfileIndex == -1)
        {
            return 0;
        }
        var fishNetLvl = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNetLevel;
        if (fishNetLvl >= fishNetCapacity.Length)
        {
            return fishNetCapacity[fishNetCapacity.Length-1];
        }
        return fishNetCapacity[fishNetLvl];
    }
    
    /// <summary>
    /// Same weight sum as CountFishWeightInFishNet, exposed for callers that show how full the net
    /// is.
    /// </summary>
    public float GetUsedFishNet()
    {
        float result = 0;
        for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Count; i++)
        {
            result += Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].weight;
        }
        return result;
    }

    /// <summary>
    /// Rejects the fish when no profile is selected or when its weight exceeds the free space. A
    /// net of capacity 20 holding 15 accepts a fish of 5 but not one of 5.1.
    /// </summary>
    public bool AddFishToFishNet(FishSpecies fishSpecies, float fishWeight, float price)
    {
        if (currentPlayerProfileIndex == -1)
        {
            return false;
        }

        if (GetFreeSpacesInFishNet() < fishWeight)
        {
            Debug.Log("Siatka zapełniona");
            return false;
        }

        // Each stored fish gets its own uid from GetUniqueNumber, and its price is stored exactly
        // as passed in.
        var newFish = new CFishNet();
            newFish.uid = GetUniqueNumber();
            newFish.species = fishSpecies;
            newFish.weight = fishWeight;
            newFish.price = price;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Add(newFish);
        return true;
    }

    //-----------------------------------------------------------------
    // AQUARIUM
    
    public bool AddFishToAquarium(FishSpecies fishSpecies, float fishWeight)
    {
        // The fish is time-stamped with serverTime and later aged from it, so adding is refused
        // until the server time has been updated.
        if (!ServerManager.Instance.isServerTimeUpdated)
        {
            return false;
        }
        
        // Picks the first aquarium, in list order, that accepts this weight and still has room.
        var fishAquariumIndex = CheckFreeSpacesInAquariumAndGetIndex(fishWeight);
        if (fishAquariumIndex == -1)
        {
            Debug.Log("Nie mozna dodac ryby do akwarium");
            return false;
        }

        var fish = new CFishAquarium();
        fish.uid = GetUniqueNumber();
        fish.species = fishSpecies;
        fish.weight = fishWeight;
        // UnityEngine.Random.Range with float bounds can return both ends, so the starting feed
        // lies between 0.2 and 1 inclusive.
        fish.currentFeed = UnityEngine.Random.Range(0.2f, 1f); //Losowy stan najedzenia po odeslaniu do akwarium
        fish.timeDrop = ServerManager.Instance.serverTime;
        // The save data is written first; the scene copy below only mirrors it.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[fishAquariumIndex].fish.Add(fish);
        
        // The visible aquarium is updated only when a Residence instance exists, and
        // residenceAquariums is indexed with the save-data index, so both lists must keep the same
        // order.
        Residence residence = Residence.Instance;
        if (residence)
        {
            residence.residenceAquariums[fishAquariumIndex].AddFish(fishSpecies, fishWeight, fish.uid, fish.currentFeed, 0);
        }

        // In sandbox mode the fish is kept but no achievement is checked or granted.
        if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox())
        {
            return true;
        }

        // GetAchievement returns whether the query worked and outputs whether the achievement is
        // already unlocked. It is set only when the query worked and the achievement is still
        // locked, and StoreStats is called only after SetAchievement succeeds, so the change gets
        // stored.
        if (SteamUserStats.GetAchievement("FIRST_AQUARIUM_FISH_ACHIEVEMENT", out bool result) && result == false)
        {
            if (SteamUserStats.SetAchievement("FIRST_AQUARIUM_FISH_ACHIEVEMENT"))
            {
                SteamUserStats.StoreStats();
            }
        }

        // The count checked is for the aquarium that just received the fish, which must hold at
        // least 10.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[fishAquariumIndex].fish.Count >= 10
            && SteamUserStats.GetAchievement("ADD_FISH_AQUARIUM_ACHIEVEMENT", out bool result2) && result2 == false)
        {
            if (SteamUserStats.SetAchievement("ADD_FISH_AQUARIUM_ACHIEVEMENT"))
            {
                SteamUserStats.StoreStats();
            }
        }

        // Aquariums 0 and 1 are indexed directly, so the player record must hold at least two
        // aquariums when this runs. Because && short-circuits, the achievement is queried only
        // once both hold 10 or more fish.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[0].fish.Count >= 10 
            && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[1].fish.Count >= 10
            && SteamUserStats.GetAchievement("TWO_AQUARIUM_ACHIEVEMENT", out bool result3)
            && result3 == false)
        {
            if (SteamUserStats.SetAchievement("TWO_AQUARIUM_ACHIEVEMENT"))
            {
                SteamUserStats.StoreStats();
            }
        }
        
        return true;
    }

    /// <summary>
    /// An aquarium fits when the weight is at most its maxFishWeight and its fish count is below
    /// maxCapacity. With (2 kg limit, 10 of 10 fish) followed by (5 kg limit, 3 of 8 fish), a 1.5
    /// kg fish gets index 1, and no fit gives -1.
    /// </summary>
    public int CheckFreeSpacesInAquariumAndGetIndex(float fishWeight)
    {
        for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium.Count; i++)
        {
            if (fishWeight <= Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[i].maxFishWeight &&
                 Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[i].fish.Count < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[i].maxCapacity)
            {
                return i;
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Ages every aquarium fish by the server seconds passed since LastAquariumUpdateTime; nothing
    /// happens without a selected profile, a ServerManager, or updated server time.
    /// </summary>
    public void AquariumsTimer()
    {
        if (currentPlayerProfileIndex == -1)
        {
            return;
        }

        if (!ServerManager.Instance)
        {
            return;
        }

        if (!ServerManager.Instance.isServerTimeUpdated)
        {
            return;
        }

        for (var a = 0; a < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium.Count; a++)
        {
            // Every fish in one pass uses the same elapsed span, because the stamp is only moved
            // after both loops finish; the span is truncated to whole seconds.
            for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish.Count; i++)
            {
                //currentFeed 0-no_food 1-full
                int lastUpdateTimeDiffInSeconds = (int)(ServerManager.Instance.serverTime - Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().LastAquariumUpdateTime);
                
                //Update feed status, if feed falls to zero, the lifetime stops rising
                var feed = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].currentFeed - lastUpdateTimeDiffInSeconds * 0.00002f;
                // Feed falls by 0.00002 per second and is clamped to 0..1. Feed 0.5 after 10000
                // seconds becomes 0.3, and after 30000 seconds it stops at 0, which skips the
                // growth and lifeTime block below.
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].currentFeed = Mathf.Clamp01(feed);
                
                //currentFeed 0-no_food 1-full
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].currentFeed > 0)
                {
                    // Growth stops once growthWeight reaches the aquarium's maxFishGrowthWeight.
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].growthWeight < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].maxFishGrowthWeight)
                    {
                        //Add grow fish per second
                        var weightChange = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].weight * (lastUpdateTimeDiffInSeconds * 0.000002f);
                        // The gain is weight × seconds × 0.000002, so a 2 kg fish over 3600
                        // seconds gains 0.0144. breeder_10p adds 10%, giving 0.01584, and because
                        // of the else-if only the larger breeder bonus applies.
                        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.breeder_10p))
                        {
                            weightChange += weightChange * 0.1f;
                        }else if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.breeder_5p))
                        {
                            weightChange += weightChange * 0.05f;
                        }
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].growthWeight += weightChange;
                        // Clamping keeps growthWeight between 0 and the aquarium cap even when the
                        // last gain overshoots it.
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].growthWeight = Mathf.Clamp(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].growthWeight, 0f, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].maxFishGrowthWeight);
                    }

                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].lifeTime <= 1f)
                    {
                        // FishSpecies is cast to an int index into gameFish, so gameFish must be
                        // ordered by the enum values. When the species can outgrow the aquarium
                        // cap, lifeTime is the share of the cap reached, for example growth 0.3
                        // with cap 1.2 gives 0.25.
                        if (GameManager.instance.gameFish[(int) Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].species].maxWeight >
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].maxFishGrowthWeight)
                        {
                            float lifeTime = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].growthWeight / Singleton<SaveDataManager>.Instance
                                    .GetCurrentPlayerData().PlayerAquarium[a].maxFishGrowthWeight;
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].lifeTime = Mathf.Clamp01(lifeTime);
                        }
                        else
                        {
                            // Otherwise lifeTime is the starting weight plus growth, divided by
                            // the species maximum, clamped to 0..1. Weight 2 plus growth 0.5
                            // against a maximum of 5 gives 0.5.
                            float lifeTime = (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].growthWeight + Singleton<SaveDataManager>.Instance.GetCurrentPlayerData()
                                                  .PlayerAquarium[a].fish[i].weight) /
                                              GameManager.instance.gameFish[(int) Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].species].maxWeight;
                            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[a].fish[i].lifeTime = Mathf.Clamp01(lifeTime);
                        }
                    }
                }
            }
        }
        
        // Stamping here, once per pass, makes the next call count only new seconds. It also runs
        // when no aquarium holds fish, so time spent empty is not applied to fish added later.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().LastAquariumUpdateTime = ServerManager.Instance.serverTime;
    }

    /// <summary>
    /// The popup is parented to the first Canvas that FindObjectOfType returns; with no canvas in
    /// the scene nothing is shown. msgType is used as the language text key.
    /// </summary>
    private void ShowAquariumFishStatusMessage(string msgType)
    {
        Transform parentObject = null;
        if (FindObjectOfType<Canvas>())
        {
            parentObject = FindObjectOfType<Canvas>().transform;
        }
        if (parentObject == null)
        {
            return;
        }
        GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText(msgType), parentObject, false, true);
    }

    /// <summary>
    /// CheckTrophyAndGetIndex decides the outcome. An index of 0 or more replaces that species'
    /// record with the heavier fish, -1 appends a first record for the species, and -2 (a record at
    /// least as heavy already exists) returns false with the list unchanged.
    /// </summary>
    public bool AddFishToTrophy(FishSpecies fishSpecies, float fishWeight)
    {
        var addedFishIndex = CheckTrophyAndGetIndex(fishSpecies, fishWeight);

        CTrophy trophyFish = new CTrophy();
        trophyFish.uid = GetUniqueNumber();
        trophyFish.fishSpecies = fishSpecies;
        trophyFish.fishWeight = fishWeight;
        
        if (addedFishIndex > -1)
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy[addedFishIndex] = trophyFish;
        }
        else if (addedFishIndex == -1)
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy.Add(trophyFish);
        }
        else
        {
            return false;
        }

        // Only TrophyPanel objects showing this species are refreshed, and only when a Residence
        // instance exists.
        if (Residence.Instance != null)
        {
            var trophyPanels = FindObjectsOfType<TrophyPanel>();
            for (var i = 0; i < trophyPanels.Length; i++)
            {
                if (trophyPanels[i].fishSpecies == fishSpecies)
                {
                    trophyPanels[i].ReShowFish();
                }
            }
        }

        // The sandbox test comes before the achievement query, so sandbox trophies neither query
        // nor unlock it; the threshold is 25 entries in PlayerTrophy.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy.Count >= 25 && Singleton<SaveDataManager>.Instance.IsCurrentlySandbox() == false
            && SteamUserStats.GetAchievement("ADD_FISH_TROPHY_ACHIEVEMENT", out bool result) && result == false)
        {
            if (SteamUserStats.SetAchievement("ADD_FISH_TROPHY_ACHIEVEMENT"))
            {
                SteamUserStats.StoreStats();
            }
        }

        return true;
    }

    /// <summary>
    /// The first record with a matching species decides the result, and the new fish must be
    /// strictly heavier. With a stored 3.2, a new 3.5 returns that index and a new 3.2 returns -2.
    /// </summary>
    public int CheckTrophyAndGetIndex(FishSpecies fishSpecies, float fishWeight)
    {
        for (var i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy[i].fishSpecies == fishSpecies)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy[i].fishWeight < fishWeight)
                {
                    return i;
                }
                else
                {
                    return -2;
                }
            }
        }
        return -1;
    }

    //-----------------------------------------------------------------
    // QUEST
    
    public void RandomAndChangeOneQuest(int uid)
    {
        // Finds the position of the quest with this uid; the roll and the whole swap happen only
        // when CheckisChangeQuest allows another change.
        var index = 0;
        for (var j = 0; j < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count; j++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[j].uid == uid)
            {
                index = j;
            }
        }

        // Range with int bounds excludes the maximum, so the roll is 0 to 99. Rolls 0–19 pick
        // Legendary (20%), 20–49 Epic (30%) and 50–99 Common (50%); whenever CheckIsSpecialQuests
        // returns true, every roll becomes Common.
        var randNumber = UnityEngine.Random.Range(0, 100);
        if (CheckisChangeQuest() == true) //SprawDzamy czy gracz ma jeszcze szanse na wymiane questa
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().AmountOfQuestChangesAvailable--; //Odejmujemy mu dostepna szanse 
            if (randNumber < 50 && !CheckIsSpecialQuests()) //Losujemy spcjalny/codzienny
            {
                if (randNumber < 20) //Losujemy legendarny
                {
                    // RandomQuestMission is passed the quest being replaced along with the wanted
                    // tier.
                    GameQuest randomSpecialQuest = RandomQuestMission(GameQuest.Type.Legendary, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index].gameQuest);

                    CQuest newQuestData = new CQuest();
                    newQuestData.gameQuest = randomSpecialQuest;
                    newQuestData.uid = GetUniqueNumber();

                    // The replacement is a new CQuest with a new uid, so the uid passed in no
                    // longer names any quest after the swap; isChanged is set on the new entry.
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index] = newQuestData;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index].isChanged = true;

                }
                else //Losujemy epicki
                {
                    GameQuest randomSpecialQuest = RandomQuestMission(GameQuest.Type.Epic, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index].gameQuest);

                    CQuest newQuestData = new CQuest();
                    newQuestData.gameQuest = randomSpecialQuest;
                    newQuestData.uid = GetUniqueNumber();

                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index] = newQuestData;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index].isChanged = true;

                }

            }
            else //NIE Losujemy quest specjalny wiec losujemy dzienny
            {
                // The Common branch builds its replacement the same way as the special tiers.
                GameQuest randomCommonQuest = RandomQuestMission(GameQuest.Type.Common, Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index].gameQuest);
                CQuest newQuestData = new CQuest();
                newQuestData.gameQuest = randomCommonQuest;
                newQuestData.uid = GetUniqueNumber();

                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index] = newQuestData;
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[index].isChanged = true;

            }
        }
    }

    public void GetRewardFromQuest(int uid)
    {
        // Pays out the quest with the matching uid and then removes it from the list.
        for (var j = 0; j < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count; j++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[j].uid == uid)
            {
                GameQuest gameData = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[j].gameQuest;
                // Points are added only while below PointsCap, and the total is then clamped to
                // it. Cap 100 with 90 points and a 25-point quest gives 100, while a player
                // already at 100 gets no points but still gets the cash.
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PointsCap)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints += gameData.points;
                    if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints >= Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PointsCap)
                    {
                        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().QuestPoints = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PointsCap;
                    }
                }

                // Cash goes through AddSubPlayerCashValue, so sandbox players receive no money,
                // and the completed quest is removed and counted.
                GameManager.Instance._playerData.AddSubPlayerCashValue(gameData.reward);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.RemoveAt(j);
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().CompletedDailyQuests += 1;
            }
        }
    }
}
#endregion
}
