/*
 * Drives the multiplayer lobby screen: it connects to the server, validates and sends
 * room-creation requests, lists joinable rooms and hands a joined room over to
 * `MultiplayerManager` to enter its location. `Refresh` is the single redraw path. It is bound to
 * the manager's static connection, lobby and room events, so every state change turns all panels
 * off and then turns on only those that fit `MultiplayerManager.Instance.CurrentState`. A
 * coroutine started in `Start` polls friend status in chunks while in the lobby. It stores the
 * results in `friendsInfoAll`, which `DisplayRoomList` reads when the friends-only filter is on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Photon.Realtime;

/// <summary>
/// Every public handler checks the manager's state first and silently returns outside the expected
/// state, so UI events that arrive after a state change do nothing.
/// </summary>
public class MultiplayerAddectiveScene : Singleton<MultiplayerAddectiveScene>
{
    [Header("Explicit Connections")]
    public Image mainContentMaskImage;
    public Camera mCamera;
    public PlayerHeader playerHeader;

    [Space(10)]
    [Header("Upper-left Side")]
    public GameObject left_MapScreen;
    public GameObject left_RoomCreationSettings;
    public Image left_MapScreenImage;
    public Text left_LocationNameText;
    public InputField left_RoomName;
    public Text left_Error;
    public Dropdown left_TimeOfDayDropDown;
    public Dropdown left_WeatherDropDown;

    [Space(10)]
    [Header("Upper-right side")]
    public GameObject right_RoomListHeader;

    [Space(10)]
    [Header("Bottom-right side")]
    public GameObject right_RoomList;
    public GameObject right_ConnectingIndicator;
    public Button right_ConnectToServerBtn;
    public Dropdown right_DropdownLanguages;
    public ScrollRect right_RoomsScrollRect;
    public GameObject roomRow_Template;
    public GameObject right_NoRoomsIndicator;

    [Space(10)]
    [Header("Global")]
    public Obvious.Soap.IntVariable currentMapSelectionIndex;

    //create room
    private bool newRoomCreator_privateRoomToggle = false;

    //filters
    private bool friendsOnlyToggle = false;
    /// <summary>
    /// Cleared just before each `FindFriends` request and set by the friends-info event;
    /// `FriendsFindCoroutine` polls it so it can stop waiting early.
    /// </summary>
    private bool friendsInfoUpdateComplete = false;

    /// <summary>
    /// Rows currently shown in the room list, each `GameObject` named after its room; rows are only
    /// created when no row of that name exists, so each room name appears at most once.
    /// </summary>
    private List<GameObject> roomRows = new List<GameObject>();
    /// <summary>
    /// Photon friend info keyed by user id, merged chunk by chunk in `FriendsFindCoroutine` and
    /// read by the friends-only list.
    /// </summary>
    private Dictionary<string, FriendInfo> friendsInfoAll = new Dictionary<string, FriendInfo>();
    /// <summary>
    /// Name typed for a new room; only stored while in the lobby and reset to empty after a create
    /// request is sent.
    /// </summary>
    private string newRoomCreator_inputName = "";
    /// <summary>
    /// True only while an instance exists and its room-name input has keyboard focus.
    /// </summary>
    public static bool IsFocused { get { return (Instance != null && Instance.left_RoomName.isFocused); } }

    /// <summary>
    /// Stopped and set back to null at the start of every `Refresh`, before the UI is rebuilt.
    /// </summary>
    private Coroutine enterLocationCoroutine = null;

    /// <summary>
    /// Bound to `On_FriendsInfoUpdate` in `OnEnable`; it ends the up-to-five-second wait in
    /// `FriendsFindCoroutine`.
    /// </summary>
    private void MultiplayerManager_On_FriendsInfoUpdate()
    {
        friendsInfoUpdateComplete = true;
    }

    public void OnConnectToServerBtnClick()
    {
        // Only a disconnected manager starts a new connection; the `Refresh` after `Connect`
        // redraws for whatever state `Connect` left behind.
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.Disconnected)
            return; //no redunant connection attempts

        MultiplayerManager.Instance.Connect();

        Refresh();
    }

    #region Room Creation Settings
    public void OnNewRoomCreator_Name(string text)
    {
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.InLobby)
            return;// state restriction

        // Clearing the error here lets a rejected name's message disappear as soon as the player
        // edits the text.
        newRoomCreator_inputName = text;
        left_Error.text = "";
    }
    public void OnNewRoomCreator_Private()
    {
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.InLobby)
            return;// state restriction

        // Flips the stored flag instead of reading a toggle value, so it stays in step with the UI
        // only if it is called exactly once per toggle change.
        newRoomCreator_privateRoomToggle = !newRoomCreator_privateRoomToggle;
    }
    public void OnNewRoomCreator_Create()
    {
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.InLobby)
            return;// state restriction

        // Names must be 4 to 20 characters, must not start with a digit and must not match an
        // active room. For example, "abc" is too short, "1abcd" starts with a number, and a
        // 21-character name is too long.
        if (newRoomCreator_inputName == null || newRoomCreator_inputName.Length < 4)
        {
            left_Error.text = LanguageManager.Instance.GetText("ERROR_ROOM_NAME_TOO_SHORT");
            return;
        }

        if (newRoomCreator_inputName.Length > 20)
        {
            left_Error.text = LanguageManager.Instance.GetText("ERROR_ROOM_NAME_TOO_LONG");
            return;
        }

        // Indexing the first character cannot fail here, because the length check above already
        // rejected anything shorter than 4.
        if (char.IsDigit(newRoomCreator_inputName[0]))
        {
            left_Error.text = LanguageManager.Instance.GetText("ERROR_ROOM_NAME_START_WITH_NUMBER");
            return;
        }

        // The duplicate test compares exact names against
        // `MultiplayerManager.Instance.ActiveRooms`.
        if (MultiplayerManager.Instance.ActiveRooms.Exists(element => element.name == newRoomCreator_inputName))
        {
            left_Error.text = LanguageManager.Instance.GetText("ERROR_ROOM_NAME_DUPLICATE");
            return;
        }

        left_Error.text = "";
        // Sends the language index of the current language, the two dropdown indices and the
        // negated private flag, so an unticked private toggle passes true.
        MultiplayerManager.Instance.CreateRoom(
            newRoomCreator_inputName,
            10,
            currentMapSelectionIndex,
            LanguageManager.Instance.languagesList.IndexOf(LanguageManager.Instance.currentLanguage),
            left_TimeOfDayDropDown.value,
            left_WeatherDropDown.value,
            !newRoomCreator_privateRoomToggle);
        // The typed name is cleared after a request, so pressing create again without typing fails
        // the length check.
        newRoomCreator_inputName = "";

        Refresh();
    }
    #endregion

    #region Room Filter
    public void OnRoomFilter_DropdownLanguages()
    {
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.InLobby)
            return;//state restriction

        // The language filter is applied inside `DisplayRoomList`, so a full redraw is enough to
        // re-filter.
        Refresh();
    }

    public void OnRoomFilter_Private()
    {
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.InLobby)
            return;//state restriction

        // Flips between the friends-only list and the public list; the next `Refresh` rebuilds
        // rows for the chosen mode.
        friendsOnlyToggle = !friendsOnlyToggle;
        Refresh();
    }
    #endregion

    #region Room List
    public void OnRoomList_Join(Button button)
    {
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.InLobby)
            return;//state restriction

        // Relies on the button's parent being the row, whose name `DisplayRoomList` sets to the
        // room name.
        MultiplayerManager.Instance.JoinRoom(button.transform.parent.name);
        Refresh();
    }
    #endregion

    private void Start()
    {  
        // `OnConnectToServerBtnClick` already calls `Refresh`, so only the already-connected
        // branch needs its own redraw.
        if (MultiplayerManager.Instance.CurrentState == MultiplayerManager.State.Disconnected)
            OnConnectToServerBtnClick();
        else
            Refresh();

        // The friends poll runs for the life of this object and only does work while in the lobby.
        StartCoroutine(FriendsFindCoroutine());
    }

    private void OnDestroy()
    {
        // Leaving the screen while still in a room also leaves that room.
        if (MultiplayerManager.Instance.CurrentState == MultiplayerManager.State.InRoom)
            MultiplayerManager.Instance.LeaveRoom();
    }

    private void OnEnable()
    {
        // The events are static, so they outlive this object; `OnDisable` removes each handler to
        // stop `Refresh` being called on a disabled or destroyed screen.
        MultiplayerManager.On_ConnectedToMaster += Refresh;
        MultiplayerManager.On_Disconnected += Refresh;
        MultiplayerManager.On_JoinedLobby += Refresh;
        MultiplayerManager.On_JoinedRoom += Refresh;
        MultiplayerManager.On_LeftRoom += Refresh;
        MultiplayerManager.On_CreateRoomFailed += Refresh;
        MultiplayerManager.On_JoinRoomFailed += Refresh;
        MultiplayerManager.On_RoomListUpdate += Refresh;
        MultiplayerManager.On_FriendsInfoUpdate += MultiplayerManager_On_FriendsInfoUpdate;        
    }

    private void OnDisable()
    {
        MultiplayerManager.On_ConnectedToMaster -= Refresh;
        MultiplayerManager.On_Disconnected -= Refresh;
        MultiplayerManager.On_JoinedLobby -= Refresh;
        MultiplayerManager.On_JoinedRoom -= Refresh;
        MultiplayerManager.On_LeftRoom -= Refresh;
        MultiplayerManager.On_CreateRoomFailed -= Refresh;
        MultiplayerManager.On_JoinRoomFailed -= Refresh;
        MultiplayerManager.On_RoomListUpdate -= Refresh;
        MultiplayerManager.On_FriendsInfoUpdate -= MultiplayerManager_On_FriendsInfoUpdate;
    }
    /// <summary>
    /// Hides every panel that `Refresh` may show again; `playerHeader` and the mask image are
    /// handled separately in `Refresh`.
    /// </summary>
    private void DisableAllUI()
    {
        left_MapScreen.SetActive(false);
        left_RoomCreationSettings.SetActive(false);

        right_RoomListHeader.SetActive(false);

        right_RoomList.SetActive(false);
        right_ConnectingIndicator.SetActive(false);
        right_ConnectToServerBtn.gameObject.SetActive(false);
        left_Error.gameObject.SetActive(false);
        right_DropdownLanguages.gameObject.SetActive(false);
        right_NoRoomsIndicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the weather and time-of-day dropdowns from localized texts, in a fixed order of six
    /// weather and four time-of-day entries.
    /// </summary>
    private void SetupDropdownWeatherAndTimeDay()
    {
        List<string> liWeatherTypes = new List<string>();
        List<string> liDayTypes = new List<string>();

        liWeatherTypes.Add(LanguageManager.Instance.GetText("WEATHER_CLEAR"));
        liWeatherTypes.Add(LanguageManager.Instance.GetText("WEATHER_CLOUDY"));
        liWeatherTypes.Add(LanguageManager.Instance.GetText("WEATHER_OVERCAST"));
        liWeatherTypes.Add(LanguageManager.Instance.GetText("WEATHER_LIGHTRAIN"));
        liWeatherTypes.Add(LanguageManager.Instance.GetText("WEATHER_MEDIUMRAIN"));
        liWeatherTypes.Add(LanguageManager.Instance.GetText("WEATHER_STORM"));

        liDayTypes.Add(LanguageManager.Instance.GetText("TIMEOFDAY_MORNING"));
        liDayTypes.Add(LanguageManager.Instance.GetText("TIMEOFDAY_NOON"));
        liDayTypes.Add(LanguageManager.Instance.GetText("TIMEOFDAY_EVENING"));
        liDayTypes.Add(LanguageManager.Instance.GetText("TIMEOFDAY_NIGHT"));

        // When both option counts already match, the dropdowns are kept as they are; without this
        // return, every `Refresh` would reset the player's choice to the location defaults.
        if (left_TimeOfDayDropDown.options.Count == liDayTypes.Count && left_WeatherDropDown.options.Count == liWeatherTypes.Count)
            return;

        left_TimeOfDayDropDown.ClearOptions();
        left_WeatherDropDown.ClearOptions();

        left_WeatherDropDown.AddOptions(liWeatherTypes);
        left_TimeOfDayDropDown.AddOptions(liDayTypes);

        // Only runs on a rebuild and preselects the start weather and time of day of the selected
        // location.
        left_WeatherDropDown.value = GameManager.Instance.gameLocations[currentMapSelectionIndex].startWeatherIndex;
        left_TimeOfDayDropDown.value = GameManager.Instance.gameLocations[currentMapSelectionIndex].startDayTimeIndex;
    }
    private void SetupDropdownLanguage()
    {
        //AllOrders===================================================
        List<string> liAllOrders = new List<string>();
        liAllOrders = LanguageManager.Instance.languagesList.ToList();
        // The localized "ANY" entry is put at position 0, so a language at list index n sits at
        // dropdown value n+1.
        liAllOrders.Insert(0, LanguageManager.Instance.GetText("ANY"));
        //============================================================

        if (right_DropdownLanguages.options.Count != liAllOrders.Count)
        {
            right_DropdownLanguages.ClearOptions();
            right_DropdownLanguages.AddOptions(liAllOrders);
            // A rebuild resets the filter to "ANY" and updates the caption to match.
            right_DropdownLanguages.value = 0;
            right_DropdownLanguages.RefreshShownValue();
        }
    }

    private void DisplayRoomCreationSettings()
    {
        left_MapScreen.SetActive(true);
        left_RoomCreationSettings.SetActive(true);

        left_Error.gameObject.SetActive(true);

        // Shows the selected location's map image and name, and clears any earlier validation
        // error.
        Sprite mapImage = GameManager.Instance.gameLocations[currentMapSelectionIndex].GetScreenMapImage(0);
        string locName = GameManager.Instance.gameLocations[currentMapSelectionIndex].name;

        left_MapScreenImage.sprite = mapImage;
        left_LocationNameText.text = locName;
        left_Error.text = "";
    }

    private void DisplayRoomListHeader()
    {
        right_RoomListHeader.SetActive(true);
        right_DropdownLanguages.gameObject.SetActive(true);
    }

    private void DisplayRoomList()
    {
        // Rows are only built in the lobby; other states keep the list panel hidden.
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.InLobby)
            return;

        right_RoomList.SetActive(true);
        // The template stays hidden; it is only the source for copies placed under the same
        // parent.
        roomRow_Template.SetActive(false);

        // In friends-only mode, rows are driven by `friendsInfoAll` instead of the server room
        // list. Rows are matched by name in both modes, so a row that exists in both lists keeps
        // the texts from the mode that created it.
        if (friendsOnlyToggle)
        {
            List<GameObject> toRemove = new List<GameObject>();
            // Drops rows whose room no friend is currently reported in.
            foreach (GameObject rr in roomRows)//existing row removal
                if (!friendsInfoAll.Values.Any(element => element.Room == rr.name))
                    toRemove.Add(rr);

            foreach (GameObject rr in toRemove)
            {
                roomRows.Remove(rr);
                // `Destroy` only takes effect at the end of the frame, so the button is disabled
                // first to stop a click on a row that is going away.
                rr.GetComponentInChildren<Button>().interactable = false;
                Destroy(rr.gameObject);
            }

            foreach (KeyValuePair<string, FriendInfo> fia in friendsInfoAll)
            {
                // A row is added only for a friend who is in a named room that has no row yet; two
                // friends in the same room share one row.
                if (fia.Value.IsInRoom &&
                    !string.IsNullOrEmpty(fia.Value.Room) &&
                    !roomRows.Exists(element => element.name == fia.Value.Room))
                {//new row creation
                    string ownerName = "";
                    // The owner name comes from the manager's friend list and stays empty when the
                    // user id is not found.
                    if (MultiplayerManager.Instance.Friends.Exists(element => element.userID == fia.Value.UserId))
                        ownerName = MultiplayerManager.Instance.Friends.First(element => element.userID == fia.Value.UserId).name;

                    GameObject rr = Instantiate(roomRow_Template);
                    // `SetParent` keeps the world transform by default, so the local scale is
                    // reset to one so that copies match the template's size.
                    rr.transform.SetParent(roomRow_Template.transform.parent);
                    rr.transform.localScale = Vector3.one;
                    
                    rr.name = fia.Value.Room;
                    rr.transform.Find("ServerName").GetComponent<Text>().text = fia.Value.Room;
                    rr.transform.Find("ServerLoc").GetComponent<Text>().text = "";
                    // In friends mode the language column shows the friend's name instead of a
                    // language.
                    rr.transform.Find("ServerLang").GetComponent<Text>().text = ownerName;
                    rr.transform.Find("ServerVisibility").GetComponent<Text>().text = LanguageManager.Instance.GetText("FRIENDS"); ;
                    Button button = rr.GetComponentInChildren<Button>();

                    button.onClick.AddListener(() =>
                    {
                        OnRoomList_Join(button);
                    });
                    rr.SetActive(true);
                    roomRows.Add(rr);
                }
            }
        }
        else
        {
            // Maps the dropdown value to a language index. For example, value 0 ("ANY") passes -1
            // and value 3 passes 2.
            int filterDropdownLanguage = -1;
            if (right_DropdownLanguages.value != 0)
                filterDropdownLanguage = right_DropdownLanguages.value - 1;

            List<MultiplayerManager.RoomInfoData> liActiveRoomsFiltered = MultiplayerManager.Instance.ActiveRoomsFiltered(preferredLanguageIndex: filterDropdownLanguage);

            List<GameObject> toRemove = new List<GameObject>();
            // Drops rows whose room is no longer in the filtered list.
            foreach (GameObject rr in roomRows)//existing row removal
                if (!liActiveRoomsFiltered.Exists(element => element.name == rr.name))
                    toRemove.Add(rr);

            foreach (GameObject rr in toRemove)
            {
                roomRows.Remove(rr);
                rr.GetComponentInChildren<Button>().interactable = false;
                Destroy(rr.gameObject);
            }

            foreach (MultiplayerManager.RoomInfoData ar in liActiveRoomsFiltered)
            {
                if (!roomRows.Exists(element => element.name == ar.name))
                {//new row creation
                    var locationIndex = ar.locationIndex;
                    // `locationLocked` stays true unless the player's level is below the
                    // location's required level, or the location has a license price above 0 that
                    // the player has not bought; only true leaves the join button usable.
                    bool locationLocked = true;
                    if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel < GameManager.Instance.gameLocations[locationIndex].levelrequired)
                    {
                        locationLocked = false;
                    }
                    if (!GameManager.Instance._playerData.CheckLicences(locationIndex) && GameManager.Instance.gameLocations[locationIndex].licensePrize > 0)
                    {
                        locationLocked = false;
                    }

                    GameObject rr = Instantiate(roomRow_Template);
                    rr.transform.SetParent(roomRow_Template.transform.parent);
                    rr.transform.localScale = Vector3.one;
                    
                    rr.name = ar.name;
                    // For example, a room "Lake" with 3 of 10 players shows "Lake   (3/10)".
                    rr.transform.Find("ServerName").GetComponent<Text>().text = ar.name + string.Format("   ({0}/{1})", ar.playerCount, ar.maxPlayers);
                    rr.transform.Find("ServerLoc").GetComponent<Text>().text = GameManager.Instance.gameLocations[ar.locationIndex].name;
                    // A language index outside the list shows an empty language column instead of
                    // throwing.
                    rr.transform.Find("ServerLang").GetComponent<Text>().text = (ar.preferredLanguageIndex >= 0 && ar.preferredLanguageIndex < LanguageManager.Instance.languagesList.Count) ? LanguageManager.Instance.languagesList[ar.preferredLanguageIndex] : "";
                    rr.transform.Find("ServerVisibility").GetComponent<Text>().text = LanguageManager.Instance.GetText("PUBLIC");
                    Button button = rr.GetComponentInChildren<Button>();

                    button.onClick.AddListener(() =>
                    {
                        OnRoomList_Join(button);
                    });

                    button.interactable = locationLocked;

                    rr.SetActive(true);
                    roomRows.Add(rr);                    

                }
            }
        }

        // The "no rooms" indicator shows exactly when no rows remain.
        right_NoRoomsIndicator.SetActive(roomRows.Count <= 0);
    }

    /// <summary>
    /// Single redraw path for every state: it stops any pending enter coroutine, hides everything,
    /// refreshes the dropdowns, then shows only the parts for the current state.
    /// </summary>
    private void Refresh()
    {
        void StopCoroutines()
        {
            if (enterLocationCoroutine != null)
            {
                StopCoroutine(enterLocationCoroutine);
                enterLocationCoroutine = null;
            }

            
        }
        StopCoroutines();

        DisableAllUI();

        SetupDropdownWeatherAndTimeDay();
        SetupDropdownLanguage();

        playerHeader.gameObject.SetActive(false);

        mainContentMaskImage.enabled = false;

        // If another `AudioListener` is active in the loaded scenes, this screen's camera listener
        // is turned off so only one remains.
        if (FindObjectsOfType<AudioListener>().Length > 1)
            mCamera.GetComponent<AudioListener>().enabled = false;

        switch (MultiplayerManager.Instance.CurrentState)
        {
            case MultiplayerManager.State.Disconnected:
                right_ConnectToServerBtn.gameObject.SetActive(true);
                break;
            case MultiplayerManager.State.Connecting:
                right_ConnectingIndicator.SetActive(true);
                break;
            case MultiplayerManager.State.InLobby:
                DisplayRoomCreationSettings();

                DisplayRoomListHeader();
                DisplayRoomList();
                break;
            case MultiplayerManager.State.JoiningRoom:
                right_ConnectingIndicator.SetActive(true);
                break;
            case MultiplayerManager.State.InRoom:
                // Repeats the level and license test from the room list, so a room joined by other
                // means is still checked before its location is entered.
                var locationIndex = MultiplayerManager.Instance.CurrentRoom.Value.locationIndex;
                bool locationLocked = true;
                if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel < GameManager.Instance.gameLocations[locationIndex].levelrequired)
                {
                    locationLocked = false;
                }
                if (!GameManager.Instance._playerData.CheckLicences(locationIndex) && GameManager.Instance.gameLocations[locationIndex].licensePrize > 0)
                {
                    locationLocked = false;
                }

                if (locationLocked)
                {
                    StopCoroutines();
                    StartCoroutine(EnterLocationCoroutine());
                    
                }
                else
                {
                    // For a room the player may not enter, a popup is shown and the room is left;
                    // the resulting `On_LeftRoom` event calls `Refresh` again.
                    ShowMessagePopup(LanguageManager.Instance.GetText("CANNOT_JOIN_THIS_ROOM"));
                    MultiplayerManager.Instance.LeaveRoom();
                }                
                break;
        }
    }

    private void ShowMessagePopup(string msgText)
    {
        // With no `GameManager` the message is dropped; otherwise the popup is placed under this
        // object's `Canvas`.
        if (GameManager.Instance == null)
            return;

        GameManager.Instance.ShowMessagePopup(msgText, GetComponent<Canvas>().transform, true, true);
    }

    IEnumerator EnterLocationCoroutine()
    {
        // The state is checked again before entering, so a room that was already left is not
        // entered.
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.InRoom)
            yield break;

        MultiplayerManager.Instance.EnterRoomLocation(false);
    }

    /// <summary>
    /// Polls friend status in chunks of up to 30 for as long as this object lives, one chunk every
    /// five seconds while in the lobby.
    /// </summary>
    IEnumerator FriendsFindCoroutine()
    {
        // The friend list is read once when the coroutine starts, so friends added later are not
        // polled.
        friendsInfoAll = new Dictionary<string, FriendInfo>();

        List<MultiplayerManager.FriendInfoData> allFriends = MultiplayerManager.Instance.Friends;

        int maxFriendsToGetInfo = 30;
        int iterator = 0;

        while (true)
        {
            if (MultiplayerManager.Instance.CurrentState == MultiplayerManager.State.InLobby)
            {
                // Wraps to the start after the last chunk. For example, 70 friends are polled as
                // 30, 30 and 10, and then again from index 0.
                if (iterator >= allFriends.Count)
                    iterator = 0;

                List<MultiplayerManager.FriendInfoData> friendsChunk = new List<MultiplayerManager.FriendInfoData>();
                for (int i = 0; i < maxFriendsToGetInfo && iterator < allFriends.Count; i++, iterator++)
                    friendsChunk.Add(allFriends[iterator]);

                if (friendsChunk.Count > 0)
                {
                    friendsInfoUpdateComplete = false;

                    MultiplayerManager.Instance.FindFriends(friendsChunk.Select(element => element.userID).ToArray());

                    //Wait for confirmation
                    int timer = 5;
                    // Waits up to five seconds, one second at a time, for the friends-info event;
                    // on timeout it goes on with whatever `FriendsInfo` holds.
                    while (!friendsInfoUpdateComplete && timer > 0)
                    {
                        yield return new WaitForSeconds(1);
                        timer--;
                    }

                    //update
                    foreach (FriendInfo info in MultiplayerManager.Instance.FriendsInfo)
                    {
                        if (friendsInfoAll.ContainsKey(info.UserId))
                            friendsInfoAll[info.UserId] = info;
                        else
                            friendsInfoAll.Add(info.UserId, info);
                    }

                    //remove invalid records
                    foreach (MultiplayerManager.FriendInfoData friend in friendsChunk)
                    {
                        // Friends in this chunk who are missing from the reply are removed, so
                        // stale room entries do not stay listed.
                        if (!MultiplayerManager.Instance.FriendsInfo.Exists(element => element.UserId == friend.userID) && friendsInfoAll.ContainsKey(friend.userID))
                        {
                            friendsInfoAll.Remove(friend.userID);
                        }
                    }
                }

                // Redraws the list every cycle in the lobby, even when there are no friends, which
                // also refreshes the public list.
                DisplayRoomList();

            }

            yield return new WaitForSeconds(5);
        }
    }
}
