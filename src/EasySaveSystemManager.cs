using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Loads the profiles and settings of SaveDataManager from their Easy Save files at the start, writes them there and keeps the save log
public sealed class EasySaveSystemManager : Singleton<EasySaveSystemManager>
{
    private const string PlayerDataKey = "PlayerData";
    private const string SettingsDataKey = "SettingsData";

    // Fills the slots SaveDataManager made, each file read with the settings it was saved with, before SteamStorage looks for them
    private void Start()
    {
        if (ES3.FileExists(GetPlayerDataSaveDestination()))
            ES3.LoadInto(PlayerDataKey, GetPlayerDataSaveDestination(), Singleton<SaveDataManager>.Instance.PlayerData, new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER"));
        if (ES3.FileExists(GetSettingsDataSaveDestination()))
            ES3.LoadInto(SettingsDataKey, GetSettingsDataSaveDestination(), Singleton<SaveDataManager>.Instance.SettingsData);
        FindObjectOfType<ProfileCreation>().ShowProfileSlots();
    }

    // Appends a timestamped line to the save log
    public static void WriteSaveLog(string message)
    {
        File.AppendAllText(GetSaveLogPath(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
    }

    public static void WriteSaveError(string message)
    {
        WriteSaveLog("ERROR: " + message);
    }

    private static string GetSaveLogPath()
    {
        return Path.Combine(Application.persistentDataPath, "SaveLog.txt");
    }

    public string GetPlayerDataSaveDestination()
    {
        return Path.Combine(Application.persistentDataPath, "PlayerData.es3");
    }

    public string GetSettingsDataSaveDestination()
    {
        return Path.Combine(Application.persistentDataPath, "SettingsData.es3");
    }

    // Profiles are encrypted with the same settings SteamStorage reads them with
    public void SavePlayerData()
    {
        ES3Settings settings = new ES3Settings(ES3.EncryptionType.AES, "ENCRYPTION_PASSWORD_PLACEHOLDER");
        ES3.Save(PlayerDataKey, Singleton<SaveDataManager>.Instance.PlayerData, GetPlayerDataSaveDestination(), settings);
    }

    // Settings are kept unencrypted
    public void SavePlayerSettings()
    {
        ES3.Save(SettingsDataKey, Singleton<SaveDataManager>.Instance.SettingsData, GetSettingsDataSaveDestination());
    }

    // A slot is empty while its profile is not enabled
    public bool AreAllProfilesEmpty()
    {
        return Singleton<SaveDataManager>.Instance.PlayerData.All(profile => !profile.IsEnabled);
    }
}
