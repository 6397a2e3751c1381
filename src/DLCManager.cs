using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;

/// <summary>
/// Singleton that matches the DLC entries set in the inspector against Steam's records. Ownership
/// answers are only meaningful after Initialized turns true.
/// </summary>
public class DLCManager : MonoBehaviour
{
    #region Vars
    #region Singleton
    //This is the default Unity way of making a singleton.
    private static DLCManager instance;
    public static DLCManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Stays false until the first FixedUpdate in which Steam reports ready. Until then, DLC
    /// ownership checks return false.
    /// </summary>
    public bool Initialized { get; private set; }
    #endregion
    #region Unlockable Contents
    public List<DLCContent> dlcContents;
    #endregion
    #region Callback
    /// <summary>
    /// Raised after every UpdateDLCContents, including the first one after Steam is ready.
    /// </summary>
    public static event Action OnUpdateDLCContents;
    #endregion
    #region Debugging
    [Header("Debugging")]
    public bool forceTrue_LicenseOwned;
    public bool forceTrue_Available;

    #endregion

    #endregion

    #region Methods
    /// <summary> 
    /// Get the DLC information based upon its name.
    /// </summary>
    public DLCContent GetDLCContent(string nameDLC)
    {
        // Returns null when nothing matches. After an update the name holds Steam's name, or "[DLC
        // Name]" when Steam has no record.
        return dlcContents.FirstOrDefault(element => element.name == nameDLC);
    }

    /// <summary> 
    /// Get the DLC information based upon its AppID.
    /// </summary>
    public DLCContent GetDLCContent(AppId_t appId)
    {
        return dlcContents.FirstOrDefault(element => element.appId == appId);
    }

    /// <summary> 
    /// Use this to update the DLC content information.
    /// </summary>
    public void Refresh()
    {
        UpdateDLCContents();
    }

    /// <summary> 
    /// If you want the player to buy the newest DLC, use this to get it.
    /// </summary>
    public DLCContent GetNewestLockedDLC() 
    {
        // Walks the list from the end, so the last entry counts as newest. Returns null when every
        // entry is owned or not available.
        DLCContent dlcContentNewest = null;
        //Cycle through the contents from newest to oldest.
        for(int iElement = dlcContents.Count -1; iElement>=0; iElement--)
        {
            DLCContent dlcContent = dlcContents[iElement];

            if(DebugLicense(dlcContent)==false)
            { //License is not owned.
                if(DebugAvailable(dlcContent))
                { //Content is available.
                    dlcContentNewest = dlcContent; //This is the target DLC.
                    break;
                }
            }
        }
        return dlcContentNewest;
    }

    /// <summary> 
    /// if TRUE, then the player owns this DLC.
    /// </summary>
    public bool IsDLCUnlocked(AppId_t id)
    {
        bool dlcUnlocked = false;
        // Returns false before initialization even for DLC the player owns.
        if(Initialized == false)
        {
            //DLCManager shouldn't be relied on before its finished initializing.
            return dlcUnlocked;
        }
        //Find the DLC based upon its AppID and get its license status.
        DLCContent dlcContent = dlcContents.Find(element => element.appId == id);
        // An app ID missing from dlcContents is reported as not owned.
        if(dlcContent != null)
        {//DLC exists.
            if(DebugLicense(dlcContent))
            {//Player owns the license.
                dlcUnlocked = true;
            }
        }
        return dlcUnlocked;
    }

    /// <summary> 
    /// if TRUE, then the player owns this DLC.
    /// </summary>
    public bool IsDLCUnlocked(string name)
    {
        bool dlcUnlocked = false;
        //Find the DLC based upon its name and get its license status.
        DLCContent dlcContent = dlcContents.Find(element => element.name == name);
        if(dlcContent != null)
        {//DLC exists.
            // Delegates to the AppId overload, so the Initialized check applies here too.
            dlcUnlocked = IsDLCUnlocked(dlcContent.appId);
        }
        return dlcUnlocked;
    }

    /// <summary> 
    /// Check a mapID to see if a corresponding DLC is unlocked or not.
    /// </summary>
    /// <param name="mapID">The ID of the map to check.</param>
    /// <param name="nameDLC">The name of the DLC in Steam's database it's in. If null, then the level is not in any DLC.</param>
    public bool IsLevelUnlocked(int mapID, out string nameDLC)
    {
        bool levelUnlocked = false;
        nameDLC = null;
        //See if the level is contained in any DLC data.
        if(IsLevelInAnyDLC(mapID) == false)
        {//Level not in DLC. Therefore it's always unlocked.
            levelUnlocked = true;
            return levelUnlocked;
        }else
        {//Level is in DLC, check if the DLC is owned by the player.

            //DLCManager shouldn't be relied on prior to it's initialization. Don't unlock anything.
            if(Initialized == false)
            {
                return levelUnlocked;
            }
            //Find the DLC that has the mapID and see if it's unlocked or not.
            DLCContent dlcContent = dlcContents.Find(element => element.mapIds.Contains(mapID));
            if(DebugLicense(dlcContent))
            {//Unlocked.
                levelUnlocked = true;
            }
            // Filled in even when the map is locked, so callers can name the DLC it needs.
            nameDLC = dlcContent.name;
            return levelUnlocked;
        }
    }

    /// <summary> 
    /// Check if a mapID is included in any DLC's array.
    /// </summary>
    /// <param name="mapID">The ID of the map to check.</param>
    public bool IsLevelInAnyDLC(int mapID)
    {
        return dlcContents.Exists(element => element.mapIds.Contains(mapID));
    }
    #endregion

    #region Engine Callbacks
    private void Awake()
    {
        // The whole object survives scene loads. Later copies destroy their own object and keep
        // the first instance.
        DontDestroyOnLoad(this);

        //Unity's basic way of making a singleton, except DontDestroy is called manually so that it survives level reloads.
        if (instance == null)
        {//This is the Singleton DLC Manager.
            instance = this;
            return;
        }
        //Along comes another DLC Manager...
        if (instance != this)
        {//Destroy the copies since the singleton already exists.
            Destroy(gameObject);
            return;
        }
    }

    private void FixedUpdate()
    {
        //Wait until Steam has finished initializing.
        if(Initialized || SteamManager.Initialized == false)
        {
            return;
        }
        //Steam is ready for use. Getting records from Steam will now succeed.
        Initialized = true;
        UpdateDLCContents();
    }
    #endregion

    #region Custom Methods
    private void UpdateDLCContents()
    {
        List<DLCContent> dlcContentsSteam = new List<DLCContent>();
        //Get how many DLCs the player's local game data has stored by accessing it with Steamworks.
        int dlcCount = SteamApps.GetDLCCount();
        //Loop through the DLCs the game's data has stored on the player's computer. Add entries to the cache based upon what it returns in Steam's records.
        for (int iSteamDLC = 0; iSteamDLC < dlcCount; iSteamDLC++)
        {
            AppId_t appIdDLC;
            bool available;
            string nameDLC;
            // Names longer than the 128-character buffer are cut off. Failed indices are logged
            // and skipped.
            if (SteamApps.BGetDLCDataByIndex(iSteamDLC, out appIdDLC, out available, out nameDLC, 128))
            {
                 dlcContentsSteam.Add(new DLCContent()
                {
                    appId = appIdDLC,
                    iDLC = iSteamDLC,
                    available = available,
                    name = nameDLC
                });

            }
            else
            {
                Debug.LogError("UpdateDLCContents: failed getting DLC data for index " + iSteamDLC);
            }
        }
        //Loop through the DLCs the game knows about, and update the license status on the DLCs the game's data has stored on the player's computer.
        for(int iDLC = 0; iDLC<dlcContents.Count; iDLC++)
        {
            DLCContent dlcContent = dlcContents[iDLC];
            //Try finding an existing entry in the cached number of DLCs.
            DLCContent dlcContentSteam = dlcContentsSteam.Find(element => element.appId == dlcContent.appId);
            if(dlcContentSteam != null)
            {//Steam's DLC records and the game's DLC records match.
                // Ownership comes from Steam's installed check, not only from purchase.
                dlcContent.licenseOwned = SteamApps.BIsDlcInstalled(dlcContent.appId);
                dlcContent.iDLC = dlcContentSteam.iDLC;
                dlcContent.available = dlcContentSteam.available;
                dlcContent.name = dlcContentSteam.name;
            }else
            {//DLC in the game's list, but not Steam's local cache.
                dlcContent.licenseOwned = false;
                dlcContent.iDLC = -1;
                dlcContent.available = false;
                dlcContent.name = "[DLC Name]";
            }
        }
        
        //Perform callback:
        OnUpdateDLCContents?.Invoke();
    }
    #endregion

    #region Debugging
    private bool DebugLicense(DLCContent dlcContent)
    {
        // Queries Steam on every call instead of reading the cached licenseOwned.
        return SteamApps.BIsDlcInstalled(dlcContent.appId);
    }

    private bool DebugAvailable(DLCContent dlcContent)
    {
        return dlcContent.available;
    }
    #endregion

    #region Structs/Classes
    [Serializable]
    public class DLCContent
    {
        [Tooltip("DLC ID obtained from Steam")]
        public AppId_t appId;

        /// <summary>
        /// A map ID listed in more than one entry is decided by the first entry that lists it.
        /// </summary>
        [Header("Levels included in this DLC")]
        //Add levels that belong to this DLC here.
        public int[] mapIds;

        /// <summary> 
        /// In production, this isn't ever set in the Inspector.
        /// </summary>
        [NonSerialized]
        public bool licenseOwned;
        /// <summary> 
        /// In production, this isn't ever set in the Inspector.
        /// </summary>
        [NonSerialized]
        public int iDLC;

        /// <summary> 
        /// True if the DLC is available for purchase.
        /// False if the DLC hasn't been released into a state to buy yet.
        /// </summary>
        /// <remarks> 
        /// In production, this isn't ever set in the Inspector.
        /// </remarks>
        [NonSerialized]
        public bool available;

        /// <summary> 
        /// The name of the DLC as defined in Steam's server.
        /// </summary>
        /// <remarks> 
        /// In production, this isn't ever set in the Inspector.
        /// </remarks>
        [NonSerialized]
        public string name;
    }
    #endregion
}
