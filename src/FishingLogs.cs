/*
 * Keeps a text log of fishing events in one persistent instance. While enabled, it subscribes to
 * rod take-out, strike, cast, equipment-break and personal-record events and appends a formatted
 * block for each to the Logs string. After each such entry it rewrites the whole log to the catch
 * file, using the configured extension, in the persistent data path. Start adds a header and
 * OnDestroy adds a footer before a final save. GetCurrentDrag and AddChangeWeatherLog are public
 * and not subscribed here; the drag block reaches disk only with the next save.
 */
using System.IO;
using UnityEngine;
using UFS2.Gameplay;

public class FishingLogs : MonoBehaviour
{
    [Space(15)]
    [SerializeField]
    public bool enabled = true;
    [Space(5)]
    [SerializeField]
    private string fileExtension = ".log";
    [Space(5)]
    [TextArea(50, 100)]
    public string Logs = "";
    private static FishingLogs instance;

    public static FishingLogs Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // The first instance becomes Instance and survives scene loads, and any later duplicate
        // destroys its own GameObject.
        DontDestroyOnLoad(this);
        if (instance == null)
            instance = this;
        else if(instance != this)
            Destroy(gameObject);
    }

    public void OnEnable()
    {
        // When logging is off, subscribing is skipped. OnDisable checks the same flag, so it
        // removes only what was added, provided the flag has not changed in between.
        if (!enabled)
            return;
        FRod.OnFishStrike += AddFishStrikeLog;
        FRod.OnEquipmentBreak += AddBreakEquipmentLog;
        GameManager.OnCheckFishPersonalRecord += AddNewPersonalRecordLog;
        FRod.OnRodTakeOut += AddChangeEquipmentLog;
        FRod.OnLureCast += AddCastThrowLog;
    }

    public void OnDisable()
    {
        if (!enabled)
            return;
        FRod.OnFishStrike -= AddFishStrikeLog;
        FRod.OnEquipmentBreak -= AddBreakEquipmentLog;
        GameManager.OnCheckFishPersonalRecord -= AddNewPersonalRecordLog;
        FRod.OnRodTakeOut -= AddChangeEquipmentLog;
        FRod.OnLureCast -= AddCastThrowLog;
    }

    public void GetCurrentDrag(FReel reel)
    {
        // reelingDrag is scaled by 100 for display, so 0.35 appears as 35 %.
        Logs +=
            "------- Player Reel Drag Information -------\r\n"+
            $"Current Reel Drag: {reel.reelingDrag * 100}" + " %\r\n"+
            "===============================================\r\n";
    }

    public void AddChangeEquipmentLog(FRod rod)
    {
        string rodName = rod.name;
        // The durabilities logged are the rod's maximum strength, the reel's maximum strength and
        // the line strength, each labelled in KG.
        float rodDurability = rod.maxRodStrength;
        string reelName = rod.currentReel.name;
        float reelDurability = rod.currentReel.maxReelStrength;
        string fishingLineName = rod.currentLine.name;
        float fishingLineDurability = rod.currentLine.strength;
        Logs +=
                "------- Current Player Equipment Details -------\r\n" +
                $"Rod: {rodName}\r\n" +
                $"    - Durability: {rodDurability} KG\r\n" +
                $"Reel: {reelName}\r\n" +
                $"    - Durability: {reelDurability} KG\r\n" +
                $"Fishing Line: {fishingLineName}\r\n" +
                $"    - Durability: {fishingLineDurability} KG\r\n" +
                "===============================================\r\n";
        SaveFile();
    }

    public void AddCastThrowLog(FRod.LureCastArgs lure)
    {
        
        // Player and lure positions are rounded to whole units with F0; for example, 12.6 prints
        // as 13.
        Logs +=
            "------- Lure Casting Location -------\r\n" +
            $"Map: {lure.mapName}" + "\r\n"+
            "Location (Coordinates): " +
            $"x:{lure.playerPosition.x.ToString("F0")} " +
            $"y:{lure.playerPosition.y.ToString("F0")} " +
            $"z: {lure.playerPosition.z.ToString("F0")}" + "\r\n"+ 
            "Cast Location (Coordinates): " +
            $"x:{lure.LurePosition.x.ToString("F0")} " +
            $"y:{lure.LurePosition.y.ToString("F0")} " +
            $"z: {lure.LurePosition.z.ToString("F0")}" + "\r\n" +
            "===============================================\r\n";
        SaveFile();
        }

    public void AddBreakEquipmentLog(FRod rod)
    {
        // With no fish in the fight, the block records "null fish" and a weight of 0.00.
        string fishSpecies = (FishEntity.CurrentFishInFight != null) 
            ? FishEntity.CurrentFishInFight.Data.Species.ToString()
            : "null fish";
        float fishWeight = (FishEntity.CurrentFishInFight != null)
            ? FishEntity.CurrentFishInFight.Data.Weight
            : 0f;
        // Equipment IDs come from the saved slot at rod.indexOfslot, while drag, durability and
        // damage flags come from the live rod, reel and line.
        Logs +=
            "------- Equipment Break Information -------\r\n" +
            "Fish that broke equipment: \r\n"+
            $"    - Name: {fishSpecies}" + "\r\n" +
            $"    - Weight: {fishWeight.ToString("F2")}" +" KG\r\n" +
            $"Reel ID: {Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[rod.indexOfslot].reel.ID}\r\n" +
            $"    - Current Reel Drag Ratio: {rod.currentReel.reelingDrag * 100} %\r\n" +
            $"    - Durability in KG: {rod.currentReel.maxReelStrength}\r\n" +
            $"    - Is broken: {rod.currentReel.isDamaged.ToString().ToUpper()}\r\n" +
            $"Rod ID: {Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[rod.indexOfslot].rod.ID}\r\n" +
            $"    - Durability in KG: {rod.maxRodStrength}\r\n" +
            $"    - Is broken: {rod.isDamaged.ToString().ToUpper()}\r\n" +
            $"Fishing Line ID: {Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[rod.indexOfslot].line.ID}\r\n" +
            $"    - Durability in KG: {rod.currentLine.strength}\r\n" +
            "===============================================\r\n";
        SaveFile();
    }

    public void AddChangeWeatherLog(LocationMap locationMap)
    {
        // Dropdown values are cast straight to the TimeOfDay and Weather enums, so the option
        // order must match the enum order for the names to be right.
        string timeWeatherName = ((TimeOfDay)locationMap.TimeOfDayDropDown.value).ToString();
        string weatherName = ((Weather)locationMap.WeatherDropDown.value).ToString();
        Logs +=
            "------- Current Time & Weather -------\r\n" +
            $"Map time: {timeWeatherName}\r\n" +
            $"Map weahter: {weatherName}\r\n" +
            "===============================================\r\n";
        SaveFile();
    }

    public void AddFishStrikeLog(FRod rod)
    {
        string lureName;
        // Lure, hook and bait each fall back to "None" when absent; otherwise their gameID is
        // logged.
        if(rod.currentLure == null)
        {
            lureName = "None";
        } else
        {
            lureName = rod.currentLure.gameID.ToString();
        }
        string hookSize;
        if (rod.currentHook == null)
        {
            hookSize = "None";
        }
        else
        {
            hookSize = rod.currentHook.gameID.ToString();
        }
        string baitName;
        if (rod.currentBait == null)
        {
            baitName = "None";
        }
        else
        {
            baitName = rod.currentBait.gameID.ToString();
        }
        Logs +=
            "------- Fish Strike Information -------\r\n" +
            $"Fish Name: {rod.currentFish.fishSpecies}\r\n" +
            $"Fish Weight: {rod.currentFish.fishWeight.ToString("F2")}" + " KG\r\n" +
            $"Lure Type: {lureName}" + "\r\n" +
            $"Hook Size: {hookSize}" + "\r\n" +
            $"Bait Type: {baitName}" + "\r\n" +
            "===============================================\r\n";
        SaveFile();
    }

    public void AddNewPersonalRecordLog(GameManager.PersonalRecordArgs personalRecord)
    {
        // Records both the stored best weight and the current catch, each with two decimals.
        Logs +=
            "------- Personal Best Information -------\r\n" +
            $"Specimen: {personalRecord.fishSpecies}\r\n" +
            $"Current Biggest Caught: {personalRecord.biggestFishWeight.ToString("F2")}" + " KG\r\n" +
            $"Current Catch Weight: {personalRecord.currentFishWeight.ToString("F2")}"+ " KG\r\n" +
            "===============================================\r\n";
        SaveFile();
    }

    void Start()
    {
        // The header is added only when enabled, though the handlers still append if they are
        // called directly.
        if(enabled)
            Logs += "====== GAME FISHING LOG FILE ======\r\n";
    }
    public void OnDestroy()
    {
        if (!enabled)
            return;
        Logs += "====== END OF LOG ENTRY ======";
        // This save writes the footer, so the file on disk ends with it.
        SaveFile();
    }

    private void SaveFile()
    {
        // Every save uses the same path, so each write replaces the previous file with the full
        // Logs text instead of appending.
        string path = Application.persistentDataPath + "/catch" + fileExtension;

        if (File.Exists(path))
        {
            File.Delete(path);
        }
        // File.CreateText creates the file anew, and Close flushes the text to disk.
        StreamWriter writer = File.CreateText(path);
        writer.WriteLine(Logs);
        writer.Close();
    }
}
