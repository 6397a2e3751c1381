// Stand-in for Photon PUN 2 (Photon.Pun, the networking layer on Photon's game servers). The servers are not
// rebuilt: this client is alone on the network. Connecting succeeds, the rooms it creates are its rooms (it is
// their master and only player), and the server's answers come back as callbacks on the following frames.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Photon.Pun
{
    /// <summary>
    /// Each request is answered by a closure queued for the next frame's dispatch, so callbacks
    /// such as OnJoinedRoom arrive a frame after the call, as they would from a server. The room
    /// list, the current room and the local player are static state shared by every request, and a
    /// frame-loop reset clears it. Raise sends a callback to each registered target of the matching
    /// type, skipping destroyed Unity objects and logging any exception, so one failing target does
    /// not stop the others.
    /// </summary>
    public static class PhotonNetwork
    {
        const short GameIdAlreadyExists = 32766, GameDoesNotExist = 32758;

        /// <summary>The server's answers, handed out at the start of the next frame.</summary>
        static readonly Queue<Action> replies = new Queue<Action>();
        static readonly List<object> callbackTargets = new List<object>();
        static readonly List<Room> rooms = new List<Room>();
        static bool connected;

        static PhotonNetwork()
        {
            FrameLoop.FrameStarted += DispatchReplies;
            // A fresh start of the player begins offline, with no rooms.
            FrameLoop.Resetting += () =>
            {
                replies.Clear(); rooms.Clear(); connected = false; CurrentRoom = null; CloudRegion = null;
                IsMessageQueueRunning = true; LocalPlayer.ActorNumber = -1;
            };
        }

        /// <summary>
        /// The settings here are a fresh, empty object, unlike PUN, which loads
        /// PhotonServerSettings as an asset from Resources.
        /// </summary>
        public static ServerSettings PhotonServerSettings { get; } = new ServerSettings();
        public static AuthenticationValues AuthValues { get; set; }
        public static bool AutomaticallySyncScene { get; set; }
        public static float KeepAliveInBackground { get; set; } = 60f;
        /// <summary>While false, incoming answers and events are held back.</summary>
        public static bool IsMessageQueueRunning { get; set; } = true;
        public static string CloudRegion { get; private set; }
        public static Player LocalPlayer { get; } = new Player();
        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }
        public static Room CurrentRoom { get; private set; }
        public static bool InRoom => CurrentRoom != null;
        public static bool IsMasterClient => InRoom;
        public static Player[] PlayerList => InRoom ? CurrentRoom.Players.Values.OrderBy(p => p.ActorNumber).ToArray() : new Player[0];

        public static void AddCallbackTarget(object target) { if (!callbackTargets.Contains(target)) callbackTargets.Add(target); }
        public static void RemoveCallbackTarget(object target) => callbackTargets.Remove(target);

        public static bool ConnectUsingSettings()
        {
            if (connected) return false;
            connected = true;
            CloudRegion = PhotonServerSettings.AppSettings.FixedRegion;
            LocalPlayer.UserId = AuthValues?.UserId ?? Guid.NewGuid().ToString();
            replies.Enqueue(() => Raise<MonoBehaviourPunCallbacks>(t => t.OnConnectedToMaster()));
            return true;
        }

        public static void Disconnect()
        {
            if (!connected) return;
            connected = false;
            replies.Enqueue(() =>
            {
                CloudRegion = null;
                if (InRoom) { Leave(); Raise<MonoBehaviourPunCallbacks>(t => t.OnLeftRoom()); }
                Raise<MonoBehaviourPunCallbacks>(t => t.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
            });
        }

        /// <summary>The lobby lists the visible rooms this client created.</summary>
        public static bool JoinLobby()
        {
            if (!connected || InRoom) return false;
            replies.Enqueue(() =>
            {
                Raise<MonoBehaviourPunCallbacks>(t => t.OnJoinedLobby());
                var list = rooms.Where(r => r.isVisible).ToList<RoomInfo>();
                Raise<MonoBehaviourPunCallbacks>(t => t.OnRoomListUpdate(list));
            });
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers)
        {
            if (!connected || InRoom) return false;
            replies.Enqueue(() =>
            {
                if (FindRoom(roomName) != null)
                    Raise<MonoBehaviourPunCallbacks>(t => t.OnCreateRoomFailed(GameIdAlreadyExists, "A game with the specified id already exist."));
                else Enter(NewRoom(roomName, roomOptions));
            });
            return true;
        }

        public static bool JoinRoom(string roomName)
        {
            if (!connected || InRoom) return false;
            replies.Enqueue(() =>
            {
                var room = FindRoom(roomName);
                if (room == null) Raise<MonoBehaviourPunCallbacks>(t => t.OnJoinRoomFailed(GameDoesNotExist, "Game does not exist"));
                else Enter(room);
            });
            return true;
        }

        public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers)
        {
            if (!connected || InRoom) return false;
            replies.Enqueue(() => Enter(FindRoom(roomName) ?? NewRoom(roomName, roomOptions)));
            return true;
        }

        public static bool LeaveRoom()
        {
            if (!InRoom) return false;
            replies.Enqueue(() => { if (InRoom) { Leave(); Raise<MonoBehaviourPunCallbacks>(t => t.OnLeftRoom()); } });
            return true;
        }

        /// <summary>No friend is online: each one comes back without a room.</summary>
        public static bool FindFriends(string[] friendsToFind)
        {
            if (!connected || InRoom || friendsToFind == null || friendsToFind.Length == 0) return false;
            var friends = friendsToFind.Select(id => new FriendInfo { UserId = id }).ToList();
            replies.Enqueue(() => Raise<MonoBehaviourPunCallbacks>(t => t.OnFriendListUpdate(friends)));
            return true;
        }

        /// <summary>The event reaches this client's IOnEventCallback targets when the receivers include it (all, or
        /// the master client, which it is); there is no other client.</summary>
        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
        {
            if (!InRoom) return false;
            if ((raiseEventOptions ?? RaiseEventOptions.Default).Receivers != ReceiverGroup.Others)
            {
                var data = new EventData { Code = eventCode, CustomData = eventContent, Sender = LocalPlayer.ActorNumber };
                replies.Enqueue(() => Raise<IOnEventCallback>(t => t.OnEvent(data)));
            }
            return true;
        }

        /// <summary>Creates the object here, from Resources or, with no such prefab, as an empty GameObject, with a
        /// PhotonView of this client's that carries the instantiation data.</summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] instantiationData = null)
        {
            if (!InRoom)
            {
                Debug.LogError($"Failed to Instantiate prefab: {prefabName}. Client should be in a room.");
                return null;
            }
            var prefab = Resources.Load<GameObject>(prefabName);
            GameObject go;
            if (prefab != null)
            {
                bool active = prefab.activeSelf;
                prefab.SetActive(false);
                go = Object.Instantiate(prefab, position, rotation);
                prefab.SetActive(active);
            }
            else
            {
                // A prefab missing from Resources gives an empty GameObject here, unlike PUN,
                // where the default pool logs an error and no object is made.
                go = new GameObject(prefabName);
                go.SetActive(false);
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            var view = go.GetComponent<PhotonView>();
            if (view == null) view = go.AddComponent<PhotonView>();
            view.ownerActorNr = LocalPlayer.ActorNumber;
            view.InstantiationData = instantiationData;
            go.SetActive(true);
            var info = new PhotonMessageInfo(view);
            foreach (var callback in go.GetComponents<IPunInstantiateMagicCallback>()) callback.OnPhotonInstantiate(info);
            return go;
        }

        /// <summary>
        /// Any object is destroyed here at once, with no PhotonView or ownership check, unlike PUN,
        /// which network-removes only objects this client controls or may remove as master client.
        /// </summary>
        public static void Destroy(GameObject targetGo) => Object.Destroy(targetGo);

        static Room FindRoom(string name) => rooms.FirstOrDefault(r => r.Name == name);

        static Room NewRoom(string name, RoomOptions options)
        {
            options = options ?? new RoomOptions();
            var room = new Room { Name = name, MaxPlayers = options.MaxPlayers, isVisible = options.IsVisible };
            if (options.CustomRoomProperties != null)
                foreach (var p in options.CustomRoomProperties) room.CustomProperties[p.Key] = p.Value;
            rooms.Add(room);
            return room;
        }

        static void Enter(Room room)
        {
            LocalPlayer.ActorNumber = 1;
            room.players[LocalPlayer.ActorNumber] = LocalPlayer;
            CurrentRoom = room;
            Raise<MonoBehaviourPunCallbacks>(t => t.OnJoinedRoom());
        }

        static void Leave()
        {
            CurrentRoom.players.Clear();
            CurrentRoom = null;
            LocalPlayer.ActorNumber = -1;
        }

        static void DispatchReplies()
        {
            for (int n = replies.Count; n > 0 && IsMessageQueueRunning; n--) replies.Dequeue()();
        }

        static void Raise<T>(Action<T> callback)
        {
            foreach (var target in callbackTargets.OfType<T>().Where(t => !(t is Object o) || o).ToArray())
            {
                try { callback(target); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }

    public class PhotonView : MonoBehaviour
    {
        internal int ownerActorNr;
        public object[] InstantiationData { get; set; }
        public int OwnerActorNr => ownerActorNr;
        public int ControllerActorNr => ownerActorNr;
        public Player Owner => PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.Players.TryGetValue(ownerActorNr, out var p) ? p : null;
        /// <summary>Objects this client instantiated are its own; scene objects belong to the master client.</summary>
        public bool IsMine => ownerActorNr == 0 ? PhotonNetwork.IsMasterClient : ownerActorNr == PhotonNetwork.LocalPlayer.ActorNumber;
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        PhotonView view;
        public PhotonView photonView { get { if (view == null) view = GetComponentInParent<PhotonView>(true); return view; } }
    }

    /// <summary>A component that gets PhotonNetwork's connection, lobby and room callbacks while enabled.</summary>
    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
        public virtual void OnFriendListUpdate(List<FriendInfo> friendList) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnLeftRoom() { }
    }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public interface IPunInstantiateMagicCallback
    {
        void OnPhotonInstantiate(PhotonMessageInfo info);
    }

    public struct PhotonMessageInfo
    {
        public readonly PhotonView photonView;
        internal PhotonMessageInfo(PhotonView view) { photonView = view; }
    }

    /// <summary>The values a view sends or receives, written and read in order.</summary>
    public class PhotonStream
    {
        readonly List<object> values = new List<object>();
        int next;

        public PhotonStream(bool write, object[] incomingData)
        {
            IsWriting = write;
            if (incomingData != null) values.AddRange(incomingData);
        }

        public bool IsWriting { get; }

        public void SendNext(object obj)
        {
            if (IsWriting) values.Add(obj);
            else Debug.LogError("Error: you cannot write/send to this stream that you are reading!");
        }

        public object ReceiveNext()
        {
            if (IsWriting) { Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
            return values[next++];
        }

        public object[] ToArray() => values.ToArray();
    }
}
