/*
 * Drives the client's Photon connection, its lobby and room lifecycle, and the loading of the
 * shared fishing location, using the Steam ID as the Photon user ID. Most public request methods
 * check currentState before calling Photon. The Photon callbacks below then settle the state and
 * raise the matching static On_ events for UI code. Scene loader events complete the step into a
 * room location, and Update watches for the room disappearing while the location is loaded. The
 * Photon message queue is paused from joining a room until the location scene has loaded.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using System.Collections;
using Steamworks;
using ExitGames.Client.Photon;
using System.Linq;
using System;
using static MultiplayerManager;

public class MultiplayerManager : MonoBehaviourPunCallbacks
{
    public static MultiplayerManager Instance;
    /// <summary>
    /// Plain snapshot of a room, built either from the current Photon room or from a lobby listing;
    /// the four int settings come from custom room properties.
    /// </summary>
    public struct RoomInfoData
    {
        public string name;
        public int playerCount;
        public int maxPlayers;
        public int locationIndex;
        public int preferredLanguageIndex;
        public int time;
        public int weather;

        public RoomInfoData(string name, int playerCount, int maxPlayers, int locationIndex, int preferredLanguageIndex, int time, int weather)
        {
            this.name = name;
            this.playerCount = playerCount;
            this.maxPlayers = maxPlayers;
            this.locationIndex = locationIndex;
            this.preferredLanguageIndex = preferredLanguageIndex;
            this.time = time;
            this.weather = weather;
        }
    }
    public struct FriendInfoData
    {
        public string name;
        public string userID;
    }
    /// <summary>
    /// The normal order is Disconnected, Connecting, InLobby, JoiningRoom, InRoom,
    /// EnteringRoomLocation, InRoomLocation; leaving a room or failing to create or join one
    /// returns to InLobby.
    /// </summary>
    public enum State
    {
        Disconnected,
        Connecting,
        InLobby,
        JoiningRoom,
        InRoom,
        EnteringRoomLocation,
        InRoomLocation
    }
    /// <summary>
    /// Holds the region sequence for connection attempts. Connect uses entry 0, and each unexpected
    /// disconnect before the last entry retries with the next one, so at most five attempts are
    /// made before the disconnect is reported.
    /// </summary>
    public class ConnectionSteps
    {
        public string[] regionSteps;
        public int currentStep;

        public ConnectionSteps()
        {
            regionSteps = new string[] { "eu", "eu", "eu", "", "" };
            currentStep = -1;
        }
        /// <summary>
        /// With five entries this becomes true once index 4 has been handed out.
        /// </summary>
        public bool AllStepsComplete()
        {
            return currentStep >= regionSteps.Length - 1;
        }
        public string GetNextRegionStep()
        {
            currentStep++;
            // The clamp makes calls past the end keep returning the last entry instead of indexing
            // out of range.
            currentStep = Mathf.Clamp(currentStep, 0, regionSteps.Length-1);
            return regionSteps[currentStep];
        }
    }
    /// <summary>
    /// Keys for custom room properties; CreateRoom also lists all four for the lobby so
    /// OnRoomListUpdate can read them from listings.
    /// </summary>
    public static class RoomPropertyKeys
    {
        public const string LocationIndex = "locIdx";
        public const string PreferredLanguageIndex = "prefLangIdx";
        public const string Time = "tm";
        public const string Weather = "wt";
    }
    /// <summary>
    /// Static, so listeners can subscribe without holding Instance; each is raised at the end of
    /// the matching Photon callback or scene step.
    /// </summary>
    public static event Action On_ConnectedToMaster, On_Disconnected, On_JoinedLobby, On_JoinedRoom, On_LeftRoom, On_CreateRoomFailed, On_JoinRoomFailed, On_RoomListUpdate, On_FriendsInfoUpdate, On_EnterRoomLocation;

    private State currentState;
    /// <summary>
    /// Non-null only while a connection attempt is running; OnConnectedToMaster and Disconnect
    /// clear it, which stops OnDisconnected from retrying.
    /// </summary>
    private ConnectionSteps connectionSteps;

    [SerializeField] private ScriptableEnumWeatherType weather;
    [SerializeField] private _Data.Variabales.DayWeather.ScriptableTimeDayVariable dayTime;

    private List<RoomInfoData> activeRooms = new List<RoomInfoData>();

    /// <summary>
    /// False when no instance exists, so callers need not null-check Instance.
    /// </summary>
    public static bool InRoomLocationStatic => Instance != null && Instance.InRoomLocation; 
    public State CurrentState => currentState;
    public List<RoomInfoData> ActiveRooms => activeRooms;
    public string CloudRegion => PhotonNetwork.CloudRegion;
    public string UserId => PhotonNetwork.LocalPlayer.UserId;
    /// <summary>
    /// Rebuilt from Photon on every read and null whenever the client is not in a room; Update and
    /// EvacuateWithDelay treat that null as the room being lost.
    /// </summary>
    public RoomInfoData? CurrentRoom
    {
        get
        {
            RoomInfoData? currentRoom = null;
            if (PhotonNetwork.InRoom)
            {
                // Missing properties fall back to location 0, language -1, time 0 and weather 0.
                int locationIndex = PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(RoomPropertyKeys.LocationIndex, out object locationIndexI) ? Convert.ToInt32(locationIndexI) : 0;
                int preferredLanguageIndex = PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(RoomPropertyKeys.PreferredLanguageIndex, out object preferredLanguageIndexI) ? Convert.ToInt32(preferredLanguageIndexI) : -1;
                int time = PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(RoomPropertyKeys.Time, out object timeI) ? Convert.ToInt32(timeI) : 0;
                int weather = PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(RoomPropertyKeys.Weather, out object weatherI) ? Convert.ToInt32(weatherI) : 0;
                currentRoom = new RoomInfoData(PhotonNetwork.CurrentRoom.Name, PhotonNetwork.CurrentRoom.PlayerCount, PhotonNetwork.CurrentRoom.MaxPlayers, locationIndex, preferredLanguageIndex, time, weather);
            }
            return currentRoom;
        }
    }
    private RoomInfoData CurrentRoomNonNullable
    {
        get
        {
            if (!CurrentRoom.HasValue)
                return new RoomInfoData();
            return CurrentRoom.Value;
        }
    }
    /// <summary>
    /// Empty when not in a room; user IDs are filled because rooms created by this class set
    /// PublishUserId.
    /// </summary>
    public List<FriendInfoData> CurrentRoomPlayers
    {
        get
        {
            List <FriendInfoData> players = new List<FriendInfoData>();
            if (PhotonNetwork.InRoom)
            {
                foreach (var player in PhotonNetwork.PlayerList)
                {
                    players.Add(new FriendInfoData() { name = player.NickName, userID = player.UserId } );
                }
            }
            return players;
        }
    }
    /// <summary>
    /// True while the Photon message queue is paused, which is the case from OnJoinedRoom until the
    /// location scene has loaded or the room is left.
    /// </summary>
    public bool ClientRoomIsolation => !PhotonNetwork.IsMessageQueueRunning;
    public bool CanGameBePaused => !(CurrentState == State.InRoomLocation);
    public bool InRoomLocation { get; private set; }
    public bool RoomLocationEvacuation { get; private set; }
    /// <summary>
    /// Immediate Steam friends, each with its Steam ID as a string. This is the same format Connect
    /// sets as the Photon user ID, so these IDs can be passed to FindFriends. Returns an empty list
    /// when Steam is not initialised.
    /// </summary>
    public List<FriendInfoData> Friends
    {
        get
        {
            if (!SteamManager.Initialized)
                return new List<FriendInfoData>();

            List<FriendInfoData> friends = new List<FriendInfoData>();
            int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);

            for (int i = 0; i < friendCount; ++i)
            {
                CSteamID friendSteamId = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
                string personaName = SteamFriends.GetFriendPersonaName(friendSteamId);
                friends.Add(new FriendInfoData() { name = personaName, userID = friendSteamId.ToString() });
            }
            return friends;
        }
    }
    /// <summary>
    /// Null until the first FindFriends call; reset to an empty list on each request and replaced
    /// when Photon answers in OnFriendListUpdate.
    /// </summary>
    public List<FriendInfo> FriendsInfo { get; private set; }

    /// <summary>
    /// Passing -1 for either argument disables that filter. Example: (2, -1) keeps every room at
    /// location 2 whatever its language, while (2, 3) also drops rooms whose language is not 3,
    /// including rooms stored with -1.
    /// </summary>
    public List<RoomInfoData> ActiveRoomsFiltered(int locationIndex = -1, int preferredLanguageIndex = -1)
    {
        return ActiveRooms.Where((element) =>
        {
            if(locationIndex!=-1 && locationIndex != element.locationIndex)
                return false;
            if (preferredLanguageIndex != -1 && preferredLanguageIndex != element.preferredLanguageIndex)
                return false;
            return true;
        }).ToList();
    }

    /// <summary>
    /// A paused queue holds incoming room messages and RPCs until it is resumed.
    /// </summary>
    public void ToggleRoomSynchronization(bool toggle)
    {
        PhotonNetwork.IsMessageQueueRunning = toggle;
    }

    /// <summary>
    /// Does nothing unless the client is fully disconnected and Steam is initialised; otherwise the
    /// state stays Disconnected. It sets the Steam ID as the user ID, the saved player name as the
    /// nickname and the first region step, then connects.
    /// </summary>
    public void Connect()
    {
        if (currentState != State.Disconnected)
            return;
        ToggleRoomSynchronization(true);

        if (SteamManager.Initialized)
        {
            connectionSteps = new ConnectionSteps();
            PhotonNetwork.AuthValues = new AuthenticationValues();
            PhotonNetwork.AuthValues.UserId = SteamUser.GetSteamID().ToString();
            PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = connectionSteps.GetNextRegionStep();
            PhotonNetwork.NickName = SaveDataManager.Instance.GetCurrentPlayerData().PlayerName;
            currentState = State.Connecting;

            PhotonNetwork.ConnectUsingSettings();
        }
    }
    /// <summary>
    /// State is not changed here; OnDisconnected sets Disconnected once Photon reports it. Clearing
    /// connectionSteps first makes that callback report the disconnect instead of retrying.
    /// </summary>
    public void Disconnect()
    {
        if (currentState == State.Disconnected)
            return;
        ToggleRoomSynchronization(true);

        connectionSteps = null;
        PhotonNetwork.Disconnect();
    }
    /// <summary>
    /// The outcome arrives in OnJoinedRoom or OnJoinRoomFailed.
    /// </summary>
    public void JoinRoom(string roomName)
    {
        if (currentState != State.InLobby)
            return;
        currentState = State.JoiningRoom;
        PhotonNetwork.JoinRoom(roomName);
    }
    /// <summary>
    /// Tournament rooms are hidden from the lobby list and capped at 20 players even if the
    /// tournament allows more. The room name is derived from the tournament id, so participants of
    /// one tournament join or create the same room.
    /// </summary>
    public void JoinOrCreateRoomTournament(TournamentManager.CTournament tournament)
    {
        if (currentState != State.InLobby)
            return;
        RoomOptions roomOptions = new RoomOptions()
        {
            MaxPlayers = Mathf.Min(tournament.participantMaximum,20), //max 20 hracu
            IsVisible = false,
            PublishUserId = true,
            IsOpen = true
        };
        currentState = State.JoiningRoom;

        PhotonNetwork.JoinOrCreateRoom($"{0}_t_{tournament.id}", roomOptions, TypedLobby.Default, null);
    }
    /// <summary>
    /// The four settings become room properties that lobby listings also expose. A null or empty
    /// expectedUsers list reserves no slots; otherwise the listed user IDs get reserved places.
    /// </summary>
    public void CreateRoom(string name, int maxPlayers = 10, int locationIndex = 0, int preferredLanguageIndex = -1, int time = 0, int weather = 0, bool visibleInLobby = true, List<string> expectedUsers = null)
    {
        if (currentState != State.InLobby)
            return;
        RoomOptions roomOptions = new RoomOptions()
        {
            MaxPlayers = maxPlayers,
            IsVisible = visibleInLobby,
            PublishUserId = true,
            CustomRoomProperties = new ExitGames.Client.Photon.Hashtable()
            {
                {RoomPropertyKeys.LocationIndex, locationIndex },
                {RoomPropertyKeys.PreferredLanguageIndex, preferredLanguageIndex },
                {RoomPropertyKeys.Time, time },
                {RoomPropertyKeys.Weather , weather }
            },
            CustomRoomPropertiesForLobby = new string[] { RoomPropertyKeys.LocationIndex, RoomPropertyKeys.PreferredLanguageIndex, RoomPropertyKeys.Time, RoomPropertyKeys.Weather }
        };

        string[] expectedUsersArray = null;
        if (expectedUsers != null && expectedUsers.Count > 0)
            expectedUsersArray = expectedUsers.ToArray();
        currentState = State.JoiningRoom;
      
        PhotonNetwork.CreateRoom(name, roomOptions, null, expectedUsersArray);
    }
    /// <summary>
    /// Allowed from InRoom or InRoomLocation. The queue is resumed first because it may still be
    /// paused since OnJoinedRoom; OnLeftRoom completes the transition.
    /// </summary>
    public void LeaveRoom()
    {
        if (currentState != State.InRoom && CurrentState != State.InRoomLocation)
            return;
        ToggleRoomSynchronization(true);
        PhotonNetwork.LeaveRoom();
    }
    /// <summary>
    /// Sets EnteringRoomLocation, which the scene loader handlers use to tell this load apart from
    /// any other. For free fishing it applies the room's time and weather, then loads the scene of
    /// gameLocations[locationIndex]. With isTournament true, only the state changes here.
    /// </summary>
    public void EnterRoomLocation(bool isTournament = false)
    {
        if (currentState != State.InRoom || CurrentRoom.HasValue == false)
            return;
        currentState = State.EnteringRoomLocation;

        if (isTournament == false)
        {
            GameManager.Instance.currentSceneLoadedType = GameManager.SceneLoadedType.FreeFishing;
            dayTime.SetDayTime((TimeOfDay)CurrentRoom.Value.time);
            this.weather.SetWeather(CurrentRoom.Value.weather);
            GameManager.Instance.UnloadAddectiveScene();
            GameManager.Instance.LoadScene(GameManager.Instance.gameLocations[CurrentRoom.Value.locationIndex].sceneName, false);
        }
    }
    public void FindFriends(string[] userIDs)
    {
        if (currentState != State.InLobby)
            return;
        // Cleared before the request so stale results are not shown while Photon answers.
        FriendsInfo = new List<FriendInfo>();
        PhotonNetwork.FindFriends(userIDs);
    }
    /// <summary>
    /// Reaching the master server ends the retry sequence; the lobby is joined at once and
    /// OnJoinedLobby sets InLobby.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        connectionSteps = null;
        PhotonNetwork.JoinLobby();

        On_ConnectedToMaster?.Invoke();
    }
    public override void OnDisconnected(DisconnectCause cause)
    {
        // Retries only while a connection attempt has region steps left. Example: if the attempts
        // at steps 0 to 3 fail, step 4 is tried; if that fails too, AllStepsComplete is true and
        // the disconnect is reported below.
        if (connectionSteps != null && connectionSteps.AllStepsComplete() == false && SteamManager.Initialized)
        {
            PhotonNetwork.AuthValues = new AuthenticationValues();
            PhotonNetwork.AuthValues.UserId = SteamUser.GetSteamID().ToString();
            PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = connectionSteps.GetNextRegionStep();
            currentState = State.Connecting;
            PhotonNetwork.ConnectUsingSettings();
            return;
        }

        string messageText = "DISCONNECTED_FROM_SERVER";
        ShowMessagePopup(LanguageManager.Instance.GetText(messageText));

        currentState = State.Disconnected;
        On_Disconnected?.Invoke();
    }
    public override void OnJoinedLobby()
    {
        // Cleared so rooms from an earlier lobby session cannot linger; OnRoomListUpdate refills
        // it.
        activeRooms.Clear();
        currentState = State.InLobby;

        On_JoinedLobby?.Invoke();
    }
    public override void OnJoinedRoom()
    {
        // Room messages stay held until SceneLoader_OnSceneLoaded or LeaveRoom resumes the queue.
        ToggleRoomSynchronization(false);
        currentState = State.InRoom;

        On_JoinedRoom?.Invoke();
    }
    public override void OnLeftRoom()
    {
        ToggleRoomSynchronization(true);
        // The lobby is joined again after leaving, and the state is set to InLobby now, before
        // OnJoinedLobby confirms it.
        PhotonNetwork.JoinLobby();
        currentState = State.InLobby;

        On_LeftRoom?.Invoke();
    }
    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        // Same recovery as OnLeftRoom, after telling the user that creation failed.
        ShowMessagePopup(LanguageManager.Instance.GetText("ROOM_CREATION_FAILED"));
        ToggleRoomSynchronization(true);
        PhotonNetwork.JoinLobby();
        currentState = State.InLobby;

        On_CreateRoomFailed?.Invoke();
    }
    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        // Same recovery as OnCreateRoomFailed, with the join-failure message.
        ShowMessagePopup(LanguageManager.Instance.GetText("ROOM_JOIN_FAILED"));
        ToggleRoomSynchronization(true);
        PhotonNetwork.JoinLobby();
        currentState = State.InLobby;

        On_JoinRoomFailed?.Invoke();
    }
    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        // Each update carries only changed rooms; their old entries are replaced and entries flagged as removed are dropped.
        foreach (var room in roomList)
        {
            activeRooms.RemoveAll(r => r.name == room.Name);
            if (room.RemovedFromList == false)
            {
                // Missing properties use the same defaults as CurrentRoom.
                int locationIndex = room.CustomProperties.TryGetValue(RoomPropertyKeys.LocationIndex, out object locationIndexI) ? Convert.ToInt32(locationIndexI) : 0;
                int preferredLanguageIndex = room.CustomProperties.TryGetValue(RoomPropertyKeys.PreferredLanguageIndex, out object preferredLanguageIndexI) ? Convert.ToInt32(preferredLanguageIndexI) : -1;
                int time = room.CustomProperties.TryGetValue(RoomPropertyKeys.Time, out object timeI) ? Convert.ToInt32(timeI) : 0;
                int weather = room.CustomProperties.TryGetValue(RoomPropertyKeys.Weather, out object weatherI) ? Convert.ToInt32(weatherI) : 0;
                activeRooms.Add(new RoomInfoData(room.Name, room.PlayerCount, room.MaxPlayers, locationIndex, preferredLanguageIndex, time, weather));
            }
        }

        On_RoomListUpdate?.Invoke();
    }
    public override void OnFriendListUpdate(List<FriendInfo> friendsInfo)
    {
        FriendsInfo = friendsInfo;

        On_FriendsInfoUpdate?.Invoke();
    }

    /// <summary>
    /// Runs whenever a scene load starts. Loading away from a room or location leaves the room,
    /// while a load started by EnterRoomLocation sets InRoomLocation before the scene finishes.
    /// Clearing RoomLocationEvacuation lets Update start a new evacuation later.
    /// </summary>
    private void SceneLoader_OnBeginSceneLoad(string sceneLoadName)
    {
        if(currentState == State.InRoom || currentState == State.InRoomLocation)
        {
            LeaveRoom();
            InRoomLocation = false;
        }
        else if(currentState == State.EnteringRoomLocation)
        {
            InRoomLocation = true;
        }
        else
        {
            InRoomLocation = false;
        }
        RoomLocationEvacuation = false;
    }
    /// <summary>
    /// Any scene finishing while the state is not EnteringRoomLocation ends the Photon connection.
    /// Otherwise the paused queue resumes and listeners are told the location is ready.
    /// </summary>
    private void SceneLoader_OnSceneLoaded(string sceneLoadName)
    {
        if (currentState != State.EnteringRoomLocation)
        {
            Disconnect();
            return;
        }
        ToggleRoomSynchronization(true);
        currentState = State.InRoomLocation;

        On_EnterRoomLocation?.Invoke();
    }
    /// <summary>
    /// Keeps the first instance across scene loads and destroys later copies. Scene syncing is off
    /// because each client loads locations itself through EnterRoomLocation. The connection is kept
    /// alive for 90 seconds while the app is in the background.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        PhotonNetwork.AutomaticallySyncScene = false;
        PhotonNetwork.KeepAliveInBackground = 90;
    }
    public override void OnEnable()
    {
        // base.OnEnable registers this object for Photon callbacks; without it none of the
        // overrides above would be called.
        base.OnEnable();
        SceneLoader.OnBeginSceneLoad += SceneLoader_OnBeginSceneLoad;
        SceneLoader.OnSceneLoaded += SceneLoader_OnSceneLoaded;
    }
    public override void OnDisable()
    {
        base.OnDisable();
        SceneLoader.OnBeginSceneLoad -= SceneLoader_OnBeginSceneLoad;
        SceneLoader.OnSceneLoaded -= SceneLoader_OnSceneLoaded;
    }
    private void Update()
    {
        if(InRoomLocation)
        {
            // In a location, a missing room with no scene load in progress means the connection
            // was lost. The flag lets only one evacuation coroutine start until the next scene
            // load resets it.
            if (CurrentRoom.HasValue == false && Singleton<SceneLoader>.Instance == null && RoomLocationEvacuation == false)
            {
                RoomLocationEvacuation = true;
                StartCoroutine(EvacuateWithDelay(2));
            }
        }
    }
    /// <summary>
    /// Prefers the canvas on the MainGameScene object, otherwise any canvas; shows nothing if there
    /// is no canvas or no GameManager.
    /// </summary>
    private void ShowMessagePopup(string msgText)
    {
        Canvas canvas = null;
        MainGameScene fisingScene = null;
        fisingScene = FindObjectOfType<MainGameScene>();
        if (fisingScene != null)
        {
            canvas = fisingScene.GetComponent<Canvas>();
        }
        if (canvas == null)
        {
            canvas = FindObjectOfType<Canvas>();
        }

        if (canvas == null || GameManager.Instance == null)
            return;

        GameManager.Instance.ShowMessagePopup(msgText, canvas.transform, true, true);
    }
    private IEnumerator EvacuateWithDelay(float delayInSeconds)
    {
        ShowMessagePopup(LanguageManager.Instance.GetText("SERVER_CONNECTION_LOST_LEAVING_LOCATION"));
        yield return new WaitForSeconds(delayInSeconds);

        // The conditions are checked again after the delay, so a room that is present again or a
        // scene load already under way cancels the return to the named start scene.
        if (InRoomLocation)
        {
            if (CurrentRoom.HasValue == false && Singleton<SceneLoader>.Instance == null)
            {
                GameManager.Instance.UnloadAddectiveScene();
                GameManager.Instance.LoadScene("Startowa", true);
            }
        }
    }
}
