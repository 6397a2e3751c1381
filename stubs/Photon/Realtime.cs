// Stand-in for Photon.Realtime (Photon's client for its game servers): players, rooms, room options, friends,
// event options and the event callback. The server side is not rebuilt: see PhotonNetwork.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
    /// <summary>
    /// Holds the player, room, option and event data that PhotonNetwork fills and reads; every room
    /// and player in it was made by this one client.
    /// </summary>
    public class Player
    {
        public int ActorNumber { get; internal set; } = -1;
        public string UserId { get; internal set; }
        public string NickName { get; set; }
    }

    /// <summary>A room as listed in the lobby.</summary>
    public class RoomInfo
    {
        internal readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
        internal bool isVisible;
        public string Name { get; internal set; }
        public int MaxPlayers { get; internal set; }
        public int PlayerCount => players.Count;
        public Hashtable CustomProperties { get; } = new Hashtable();
        public bool RemovedFromList { get; }
    }

    public class Room : RoomInfo
    {
        public Dictionary<int, Player> Players => players;
    }

    public class RoomOptions
    {
        public int MaxPlayers;
        public bool IsVisible { get; set; } = true;
        public bool IsOpen { get; set; } = true;
        public bool PublishUserId;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby = new string[0];
    }

    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby();
    }

    public class AuthenticationValues
    {
        public string UserId { get; set; }
    }

    public class AppSettings
    {
        public string FixedRegion;
    }

    public class FriendInfo
    {
        public string UserId { get; internal set; }
        public string Room { get; }
        public bool IsInRoom => !string.IsNullOrEmpty(Room);
    }

    public enum DisconnectCause { DisconnectByClientLogic = 1 }

    /// <summary>
    /// There is no All here, unlike Photon, where All is 1; RaiseEvent delivers the event locally
    /// for any value but Others.
    /// </summary>
    public enum ReceiverGroup { Others = 0, MasterClient = 2 }

    public class RaiseEventOptions
    {
        public static readonly RaiseEventOptions Default = new RaiseEventOptions();
        public ReceiverGroup Receivers;
    }

    public interface IOnEventCallback
    {
        void OnEvent(EventData photonEvent);
    }
}
