/*
 * Keeps player saves in step between Steam Cloud, through two SteamDataLibrary assets, and local
 * EasySave 3 files and SPrefs, and lives across scene loads as a singleton. Start runs the
 * LoadPlayerProfilesFromSteam coroutine. It reads the cloud ES3 payload and the local player file,
 * then loads from the local ES3 file, SPrefs or the cloud. While remote storage is not
 * initialized, it retries every half second behind a loading mask. A download of the key-per-entry
 * profile library is finished later in Update, which polls its result and converts it into ES3
 * saves. The shared isLoadedProfiles flag stops further load attempts once any path has loaded.
 * Update also autosaves to the cloud every 60 unscaled seconds while a profile is selected, and
 * quitting saves as well.
 */
using HeathenEngineering.SteamApi.PlayerServices;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static HeathenEngineering.SteamApi.PlayerServices.SteamworksRemoteStorageManager;
using System.Linq;
using Firesplash.UnityAssets.SocketIO;

public sealed class SteamStorage : Singleton<SteamStorage>
{
    /// <summary>
    /// Set true by each path that finishes loading. LoadPlayerProfilesFromSteam exits early and
    /// RepeatLoadProfiles stops retrying once it is set. GetCloudeSteamSaves clears it.
    /// </summary>
    [HideInInspector] public bool isLoadedProfiles;

    /// <summary>
    /// Lets the cloud branch call LoadPlayerProfilesWhenAvailable only once per load cycle.
    /// </summary>
    private bool isDoneLoadProfiles;
    private string fileCloudeName = "PlayerSaveDataFinal";
    private string ES3SavefileInCloudName = "PlayerSaveDataES3Final";

    [SerializeField] private SteamDataLibrary playerProfilesLiblary = null;

    /// <summary>
    /// Slot 0 holds the raw settings file text and slot 1 the raw player file text.
    /// SaveEasySaveData writes these indices and LoadEasySaveData reads them, so the asset needs at
    /// least two entries.
    /// </summary>
    [SerializeField] private SteamDataLibrary EasySaveDataLibrary = null;

    [HideInInspector] public List<FileAddress> availableFiles = new List<FileAddress>();

    [SerializeField] private GameObject loadingProfilesMask = null;
    private LoadingProfilesMask currentLoadingMask;
    /// <summary>
    /// Incremented by each RepeatLoadProfiles retry. Reset to 0 when the tenth retry gives up and
    /// loads local profiles.
    /// </summary>
    private int tryInitializedCount;
    private string progressLoadingDots = "";

    /// <summary>
    /// Set when a download of fileCloudeName has been requested. Update polls it and clears it once
    /// the result is OK.
    /// </summary>
    private bool waitingForDownloadFile = false;

    /// <summary>
    /// Seconds since the last autosave, in unscaled time, so a paused time scale does not stop
    /// autosaving.
    /// </summary>
    float _autSaveTimer;

    //Popup Controll:
    [SerializeField]
    GameObject SaveDataConflictPopup = null;
    private const bool _showSteamCloudConflictPopup = false;

    /// <summary>
    /// Timestamp of the last matching cloud file found by DisplayCloudButtonWhenFilesAvailable.
    /// When both cloud files exist, the ES3 file is checked second and its time wins.
    /// </summary>
    public static DateTime lastTime;

    string test1;
    string test2;

    void Start()
    {
        // Keeps this object alive through the reloads of the "Startowa" scene made by the cloud
        // and popup handlers.
        DontDestroyOnLoad(this);
        StartCoroutine(LoadPlayerProfilesFromSteam());
    }

    void Update()
    {
        //It was receive and replace to prefs save
        if (waitingForDownloadFile && playerProfilesLiblary.activeFile.result == EResult.k_EResultOK)
        {
            // Any result other than OK leaves waitingForDownloadFile set, so this check simply
            // repeats next frame.
            Debug.Log("Loaded cloud files size: " + playerProfilesLiblary.activeFile.address.fileSize.ToString());

            for (int i = 0; i < playerProfilesLiblary.Library.Count; i++)
            {
                string keyName = playerProfilesLiblary.Library[i].Key;
                string variable = GetPlayerLiblaryData(keyName);
                // Only non-empty values are copied. A key whose value is null or missing keeps its
                // current SPrefs value, since GetPlayerLiblaryData returns null or "" for those.
                if (!string.IsNullOrEmpty(variable))
                    SPrefs.SetString(keyName, variable);
            }
            // Order matters: profiles are read from the freshly written SPrefs, then
            // SaveDataManager turns SPrefs into save slots, then they are written to the ES3 file.
            GameManager.Instance._playerData.LoadPlayerProfiles();
            // The old format goes into the save slots and is saved, as LoadDataIfExists does.
            Singleton<SaveDataManager>.Instance.LoadPlayerDataFromSPrefs();
            Singleton<EasySaveSystemManager>.Instance.SavePlayerData();
            isLoadedProfiles = true;
            waitingForDownloadFile = false;
        }

        // Runs every frame, whether or not a download is pending.
        AutoSaveToCloud();
    }

    void AutoSaveToCloud()
    {
        // -1 means no profile is selected. Resetting the timer makes the 60-second countdown start
        // fresh once one is chosen.
        if (GameManager.Instance._playerData.currentPlayerProfileIndex == -1)
        {
            _autSaveTimer = 0;
            return;
        }
        _autSaveTimer += Time.unscaledDeltaTime;
        if (_autSaveTimer > 60)
        {
            EasySaveSystemManager.WriteSaveLog("AutoSave started.");
            SaveAllPlayerDataToCloude();
            _autSaveTimer = 0;
        }
    }

    //Show Get Cloud Saves Button
    public void CheckIsCloudeSaves()
    {
        // The button is disabled first and only re-enabled when a listed cloud file matches one of
        // the two names. This needs a ProfileCreation in the scene.
        ProfileCreation _profilCreation = FindObjectOfType<ProfileCreation>();
        _profilCreation.getCloudeButton.interactable = false;
        if (FindObjectOfType<SteamManager>() != null && SteamManager.Initialized)
        {
            if (SteamworksRemoteStorageManager.Initalized)
            {
                // Checked in this order, so if both files exist, the ES3 file's timestamp ends up
                // on the button and in lastTime.
                DisplayCloudButtonWhenFilesAvailable(fileCloudeName, _profilCreation);
                DisplayCloudButtonWhenFilesAvailable(ES3SavefileInCloudName, _profilCreation);
            }
        }
        else
        {
            EasySaveSystemManager.WriteSaveLog("No Initalized SteamworksRemoteStorageManager");
        }
    }

    void DisplayCloudButtonWhenFilesAvailable(string fileName, ProfileCreation profileCreation)
    {
        var remoteManager = SteamworksRemoteStorageManager.Instance;

        if (!remoteManager.FileExists(fileName))
        {
            return;
        }

        // files is the static list imported from SteamworksRemoteStorageManager. It is refreshed
        // here before the loop below reads it.
        SteamworksRemoteStorageManager.RefreshFileList();

        // The label is cleared before the scan. If no entry matches, the button stays disabled
        // with a blank label.
        FindObjectOfType<ProfileCreation>().getCloudeButton.GetComponentInChildren<Text>().text = "";
        for (int i = 0; i < files.Count; i++)
        {
            if (files[i].fileName == fileName)
            {
                profileCreation.getCloudeButton.interactable = true;
                profileCreation.getCloudeButton.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("GET_SAVES_FROM_CLOUDE") + " " + files[i].LocalTimestamp.ToString();
                EasySaveSystemManager.WriteSaveLog("Available files in the Steam Cloud: ");
                lastTime = files[i].LocalTimestamp;

                // The whole file list is logged each time a match is found.
                foreach (var file in files)
                    EasySaveSystemManager.WriteSaveLog("File: " + file.fileName + " " + file.LocalTimestamp.ToString());
            }
        }
    }

    public void GetCloudeSteamSavesButton()
    {
        GameManager.Instance.CreateMessageBox("GET_SAVES_FROM_CLOUDE_QUESTION", FindObjectOfType<MainGameScene>().transform, 11);
    }

    public void GetCloudeSteamSaves()
    {
        // Clearing both flags lets the cloud load run again from scratch. The scene reload then
        // starts a new UI while the download or delayed load completes.
        isDoneLoadProfiles = false;
        isLoadedProfiles = false;
        LoadPlayerProfilesWhenAvailable();
        SceneManager.LoadScene("Startowa");
    }

    public IEnumerator LoadPlayerProfilesFromSteam()
    {
        EasySaveSystemManager.WriteSaveLog("LoadPlayerProfilesFromSteam");

        // Waits one frame so other objects in the scene have run Start before the managers and the
        // ProfileCreation UI are used.
        yield return null;
        ShowAllFiles();
        CheckIsCloudeSaves();
        //It is target data
        DateTime timestamp = System.IO.File.GetLastWriteTime(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination());

        EasySaveDataLibrary.Load(ES3SavefileInCloudName);
        // Loads the cloud ES3 library and takes slot 1, the player data text. A null value becomes
        // "".
        string playerDataCloudeFileString = EasySaveDataLibrary.Library[1].Variable.ObjectValue?.ToString() ?? "";

        string localFile = "";
        ES3Settings localFileSettings;
        if (!System.IO.File.Exists(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination()))
        {
            EasySaveSystemManager.WriteSaveLog("File not found: " + Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination());
        }
        else
        {
            // Tries an AES-encrypted read first. Any exception falls back to reading the same file
            // unencrypted.
            try
            {
                localFileSettings = new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER");
                localFile = ES3.LoadRawString(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination(), localFileSettings);
            }
            catch (System.Exception)
            {
                localFile = ES3.LoadRawString(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination());
            }
        }

        // Sizes are UTF-16 byte counts with integer division. For example, a 3000-character string
        // is 6000 bytes, giving 5 KB.
        string output = LanguageManager.Instance.GetText("CLOUDCONFLICT_LASTEST_CLOUD") + ": " + lastTime + " KB: " + (System.Text.Encoding.Unicode.GetByteCount(playerDataCloudeFileString) / 1024) + ".\n" +
            LanguageManager.Instance.GetText("CLOUDCONFLICT_LASTEST_LOCAL") + ": " + timestamp + " KB: " + (System.Text.Encoding.Unicode.GetByteCount(localFile) / 1024);

        EasySaveSystemManager.WriteSaveLog("File from steamCloud: " + playerDataCloudeFileString);
        EasySaveSystemManager.WriteSaveLog("File from local folder: " + localFile);

        // With neither cloud nor local data, profiles come from SPrefs and the coroutine ends.
        if (string.IsNullOrEmpty(playerDataCloudeFileString) && string.IsNullOrEmpty(localFile))
        {
            LoadFromSprefs();
            yield break;
        }
        else if (!string.IsNullOrEmpty(playerDataCloudeFileString) && playerDataCloudeFileString.Equals(localFile))
        {
            EasySaveSystemManager.WriteSaveLog("File from steamCloud: " + playerDataCloudeFileString);
            EasySaveSystemManager.WriteSaveLog("File from local folder: " + localFile);
        }
        else if (!string.IsNullOrEmpty(playerDataCloudeFileString))
        {
            EasySaveSystemManager.WriteSaveLog("File from steamCloud: " + playerDataCloudeFileString);
            EasySaveSystemManager.WriteSaveLog("File from local folder: " + localFile);
            // Hours from the local file's write time to the cloud timestamp. A positive value
            // means the cloud file is newer.
            double difference = lastTime.Subtract(timestamp).TotalHours;
            //Dont show popup bc save was from ES3
        }

        yield return null;

        // A retry or an earlier path may already have loaded the profiles; nothing more is done
        // then.
        if (isLoadedProfiles)
        {
            EasySaveSystemManager.WriteSaveLog("isLoadedProfiles true");
            yield break;
        }
        //ES3
        if (ES3.FileExists(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination()))
        {
            // A local ES3 save was loaded by EasySaveSystemManager at the start.
            EasySaveSystemManager.WriteSaveLog("Should be loaded from local files");
        }
        else if (SPrefs.HasKey("PLAYER_PROFILES"))
        {
            // SPrefs is used only when no local ES3 player file exists.
            LoadFromSprefs();
        }
        else if (SteamworksRemoteStorageManager.Initalized)
        {
            if (!isDoneLoadProfiles)
            {
                // False when neither cloud file qualifies. Local profiles are then loaded and
                // converted in place.
                bool isCloudLiblaryLoaded = LoadPlayerProfilesWhenAvailable();

                if (!isCloudLiblaryLoaded)
                {
                    EasySaveSystemManager.WriteSaveLog("Nie wykryto zapisu gracza w chmurze, załaduj pliki lokalne");

                    GameManager.Instance._playerData.LoadPlayerProfiles();
                    LoadDataIfExists();

                    isLoadedProfiles = true;

                    DestroyLoadingMask();
                }

                isDoneLoadProfiles = true;
            }
        }
        else
        {
            EasySaveSystemManager.WriteSaveLog("No Initalized SteamworksRemoteStorageManager");
            // RepeatLoadProfiles waits 0.5 seconds of real time and restarts this coroutine. Each
            // pass adds one dot to the mask.
            StartCoroutine(RepeatLoadProfiles());
            ShowLoadingMask();

            // The counter reaches 10 after about five seconds of retries. The retry already
            // scheduled above still restarts the coroutine once more, but that run exits at the
            // isLoadedProfiles check.
            if (tryInitializedCount == 10)
            {
                EasySaveSystemManager.WriteSaveLog("Brak połączenia ze steam cloude, załadowane lokalne zapisy");
                GameManager.Instance._playerData.LoadPlayerProfiles();

                isLoadedProfiles = true;

                DestroyLoadingMask();
                tryInitializedCount = 0;
            }
        }
    }


    /// <summary>
    /// Reads profiles from SPrefs and converts them to ES3 only if no ES3 file exists yet. It then
    /// shows the profile slots, which needs a ProfileCreation in the scene.
    /// </summary>
    private void LoadFromSprefs()
    {
        EasySaveSystemManager.WriteSaveLog("SPrefs.HasKey(PLAYER_PROFILES)");

        GameManager.Instance._playerData.LoadPlayerProfiles();
        LoadDataIfExists();
        FindObjectOfType<ProfileCreation>().ShowProfileSlots();
        isLoadedProfiles = true;

        foreach (var profile in GameManager.Instance._playerData.Player)
        {
            EasySaveSystemManager.WriteSaveLog("Loaded profile from prefs: " + profile.playerName);
        }
    }

    /// <summary>
    /// Subscribes to static events. Each handler unsubscribes all three, so showing the popup again
    /// does not call the handlers twice.
    /// </summary>
    private void ShowSteamCloudConflictPopup(string output)
    {
        SaveDataConflictPopup.SetActive(true);
        SaveDataConflictPopup.GetComponent<SavesConflictPopupManager>().SetPopupDescription(output);

        SavesConflictPopupManager.OnLoadCloudButtonClick += LoadCloudButtonClick;
        SavesConflictPopupManager.OnUsePrefsButtonClick += UsePrefsButtonClick;
        SavesConflictPopupManager.OnDoNothingButtonClick += DoNothingButtonClick;
    }

    void LoadCloudButtonClick()
    {
        SaveDataConflictPopup.SetActive(false);
        Singleton<SteamStorage>.Instance.LoadEasySaveData();
        // The scene is reloaded after the cloud data has been written to the local files.
        SceneManager.LoadScene("Startowa");
        EasySaveSystemManager.WriteSaveLog("LoadCloudButtonClick");
        DisconnectConflictPopupEvents();
    }

    void UsePrefsButtonClick()
    {
        SaveDataConflictPopup.SetActive(false);
        EasySaveSystemManager.WriteSaveLog("UsePrefsButtonClick");
        LoadFromSprefs();
        SceneManager.LoadScene("Startowa");
        DisconnectConflictPopupEvents();
    }
    void DoNothingButtonClick()
    {
        SaveDataConflictPopup.SetActive(false);
        EasySaveSystemManager.WriteSaveLog("DoNothingButtonClick");
        DisconnectConflictPopupEvents();
    }

    void DisconnectConflictPopupEvents()
    {
        SavesConflictPopupManager.OnLoadCloudButtonClick -= LoadCloudButtonClick;
        SavesConflictPopupManager.OnUsePrefsButtonClick -= UsePrefsButtonClick;
        SavesConflictPopupManager.OnDoNothingButtonClick -= DoNothingButtonClick;
    }



    /// <summary>
    /// Each file is converted only when it is missing. An existing ES3 player or settings file is
    /// never replaced from SPrefs or GameManager data.
    /// </summary>
    public void LoadDataIfExists()
    {
        if (!ES3.FileExists(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination()))
        {
            //transform to save class format and save
            Singleton<SaveDataManager>.Instance.LoadPlayerDataFromSPrefs();
            Singleton<EasySaveSystemManager>.Instance.SavePlayerData();
            //display loaded data
            EasySaveSystemManager.WriteSaveLog("LoadDataIfExists: ");
            int i = 0;
            foreach (var profile in Singleton<SaveDataManager>.Instance.PlayerData)
            {
                EasySaveSystemManager.WriteSaveLog(i.ToString() + " : " + profile.PlayerName);
                i++;
            }
        }
        if (!ES3.FileExists(Singleton<EasySaveSystemManager>.Instance.GetSettingsDataSaveDestination()))
        {
            Singleton<SaveDataManager>.Instance.LoadSettingsDataFromGameManager();
            Singleton<EasySaveSystemManager>.Instance.SavePlayerSettings();
        }
    }

    IEnumerator RepeatLoadProfiles()
    {
        EasySaveSystemManager.WriteSaveLog("RepeatLoadProfiles");

        // The flag is checked before the wait, so a load that completes during the half second
        // does not stop the restart. The restarted coroutine exits on its own flag check.
        if (!isLoadedProfiles)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            tryInitializedCount++;
            EasySaveSystemManager.WriteSaveLog("Trying get profiles..." + tryInitializedCount.ToString());
            StartCoroutine(LoadPlayerProfilesFromSteam());
        }

    }

    private bool LoadPlayerProfilesWhenAvailable()
    {
        // Both branches need slot 0 of EasySaveDataLibrary to hold a value already. It is filled
        // by the Load done at the start of LoadPlayerProfilesFromSteam.
        if (SteamworksRemoteStorageManager.Instance.FileExists(ES3SavefileInCloudName) && EasySaveDataLibrary.Library[0].Variable.ObjectValue != null)
        {
            EasySaveDataLibrary.Load(ES3SavefileInCloudName);
            // Invoked by name after half a second, so the string must match the method name
            // LoadEasySaveData.
            Invoke("LoadEasySaveData", 0.5f);
        }
        else if (SteamworksRemoteStorageManager.Instance.FileExists(fileCloudeName) && EasySaveDataLibrary.Library[0].Variable.ObjectValue != null)
        {
            playerProfilesLiblary.Load(fileCloudeName);
            // Update then polls this download's result.
            waitingForDownloadFile = true;
        }
        else
        {
            return false;
        }

        // The mask is removed as soon as either load has been started, before its data arrives.
        DestroyLoadingMask();
        return true;
    }

    public void SaveAllPlayerDataToCloude()
    {
        // Skips saving unless both Steam and remote storage are initialized.
        if (!SteamManager.Initialized)
        {
            return;
        }

        if (!SteamworksRemoteStorageManager.Initalized)
        {
            return;
        }
        SetLiblaryFromPrefsData();
        SaveEasySaveData();
        ShowAllFiles();
    }

    private void SaveEasySaveData()
    {
        // Skips the upload when every profile is empty, so a blank state never replaces the cloud
        // copy.
        if (Singleton<EasySaveSystemManager>.Instance.AreAllProfilesEmpty())
        {
            EasySaveSystemManager.WriteSaveLog("All profiles are empty, so won't save to steam cloud.");
            return;
        }

        EasySaveSystemManager.WriteSaveLog("Saving save data to steam cloud");

        // Both files are written to disk first, so the raw reads below hold the current state.
        Singleton<EasySaveSystemManager>.Instance.SavePlayerSettings();
        Singleton<EasySaveSystemManager>.Instance.SavePlayerData();

        // The settings file is read as plain text. The player file is tried with AES first, then
        // read plainly.
        var settingsBytes = ES3.LoadRawString(Singleton<EasySaveSystemManager>.Instance.GetSettingsDataSaveDestination());
        var playerBytes = "";
        try
        {
            ES3Settings customSettings = new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER");
            playerBytes = ES3.LoadRawString(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination(), customSettings);
        }
        catch (System.Exception e)
        {
            EasySaveSystemManager.WriteSaveLog(e.ToString());
            playerBytes = ES3.LoadRawString(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination());
        }
        EasySaveSystemManager.WriteSaveLog("[EasySave 3] settingsBytes: " + settingsBytes);
        EasySaveSystemManager.WriteSaveLog("[EasySave 3] playerBytes: " + playerBytes);

        if (EasySaveDataLibrary != null)
        {
            EasySaveDataLibrary.Library[0].Variable.ObjectValue = settingsBytes;
            EasySaveDataLibrary.Library[1].Variable.ObjectValue = playerBytes;
            // Uploads both strings under the ES3 cloud file name that LoadEasySaveData and
            // LoadPlayerProfilesWhenAvailable read.
            EasySaveDataLibrary.SaveAs(ES3SavefileInCloudName);
        }
    }

    /// <summary>
    /// Reverses SaveEasySaveData. The raw cloud strings are written to the local ES3 paths, then
    /// loaded into SaveDataManager's existing objects.
    /// </summary>
    private void LoadEasySaveData()
    {
        EasySaveSystemManager.WriteSaveLog("[EasySave 3] Loading data from steam cloud");
        EasySaveDataLibrary.Load(ES3SavefileInCloudName);

        var settingsBytes = EasySaveDataLibrary.Library[0].Variable.ObjectValue?.ToString();
        EasySaveSystemManager.WriteSaveLog("EasySaveDataLibrary.Library[0]: " + settingsBytes);
        var playerBytes = EasySaveDataLibrary.Library[1].Variable.ObjectValue?.ToString();
        EasySaveSystemManager.WriteSaveLog("EasySaveDataLibrary.Library[1]: " + playerBytes);
        // Settings are written plainly. The player data is written with AES settings, and reading
        // it tries AES first, then plain.
        ES3.SaveRaw(settingsBytes, Singleton<EasySaveSystemManager>.Instance.GetSettingsDataSaveDestination());
        ES3.LoadInto<SaveDataManager.SaveSettingsDataClass>("SettingsData", Singleton<EasySaveSystemManager>.Instance.GetSettingsDataSaveDestination(), Singleton<SaveDataManager>.Instance.SettingsData);
        ES3Settings customSettings = new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER");
        //Should be loaded encrypted
        ES3.SaveRaw(playerBytes, Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination(), customSettings);
        try
        {
            ES3.LoadInto<List<SaveDataManager.SavePlayerDataClass>>("PlayerData", Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination(), Singleton<SaveDataManager>.Instance.PlayerData, customSettings);
        }
        catch (System.Exception e)
        {
            EasySaveSystemManager.WriteSaveLog(e.ToString());
            ES3.LoadInto<List<SaveDataManager.SavePlayerDataClass>>("PlayerData", Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination(), Singleton<SaveDataManager>.Instance.PlayerData);
        }
        EasySaveSystemManager.WriteSaveLog("Saved data applied.");
        isLoadedProfiles = true;
        FindObjectOfType<ProfileCreation>().ShowProfileSlots();
    }

    public void SaveEvent()
    {
        Debug.Log("Zapisano do pliku " + playerProfilesLiblary.activeFile.address.fileSize.ToString());
    }

    public void LoadEvent()
    {
        Debug.Log("Odczytano z pliku " + playerProfilesLiblary.activeFile.address.fileSize.ToString());
    }

    private void SetLiblaryFromPrefsData()
    {
    }

    private void ClearLiblaryData()
    {
    }

    private void ShowAllFiles()
    {
        if (SteamManager.Initialized)
        {
            SteamworksRemoteStorageManager.RefreshFileList();
        }
    }


    private void SetPlayerLiblaryData(string key, string value)
    {
        // Sets only the first entry with a matching key. A missing key is logged as an error.
        foreach (var var in playerProfilesLiblary.Library)
        {
            if (var.Key == key)
            {
                var.Variable.ObjectValue = value;
                return;
            }
        }

        Debug.LogError("SetPlayerLiblaryData nie odnalazl pozycji");
    }

    /// <summary>
    /// Returns null for a matching entry with no value, and "" when the key is absent. Callers
    /// treat both as empty.
    /// </summary>
    private string GetPlayerLiblaryData(string key)
    {
        foreach (var var in playerProfilesLiblary.Library)
        {
            if (var.Key == key)
            {
                return var.Variable.ObjectValue?.ToString();
            }
        }

        Debug.LogError("GetPlayerLiblaryData nie odnalazl pozycji");
        return "";
    }

    private void ShowLoadingMask()
    {
        // The first call creates the mask with no dots and sets no text. Each later call appends
        // one dot, so the third call shows two dots.
        if (currentLoadingMask)
        {
            progressLoadingDots += ".";

            currentLoadingMask.loadingText.text = LanguageManager.Instance.GetText("LOADING_PROFILES").ToUpper() + progressLoadingDots;
        }
        else
        {
            var mainGameScene = FindObjectOfType<MainGameScene>();
            currentLoadingMask = Instantiate(loadingProfilesMask, mainGameScene.transform).GetComponent<LoadingProfilesMask>();

            progressLoadingDots = "";
        }
    }

    private void DestroyLoadingMask()
    {
        // Unity's null check also catches a mask that was already destroyed. Nulling the field
        // lets the next ShowLoadingMask create a new one.
        if (!currentLoadingMask)
        {
            return;
        }
        Destroy(currentLoadingMask.gameObject);
        currentLoadingMask = null;
    }

    private void OnApplicationQuit()
    {
        // Calls SaveEasySaveData directly, without the Steam checks that SaveAllPlayerDataToCloude
        // makes.
        SaveEasySaveData();
        ClearLiblaryData();
    }
}
