// Stand-in for Steamworks.NET (Steam client API): ids, flags and result codes.
using System;

namespace Steamworks
{
    [Serializable]
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() => m_SteamID.ToString();
    }

    [Serializable]
    public struct AppId_t : IEquatable<AppId_t>
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public static bool operator ==(AppId_t x, AppId_t y) => x.m_AppId == y.m_AppId;
        public static bool operator !=(AppId_t x, AppId_t y) => x.m_AppId != y.m_AppId;
        public bool Equals(AppId_t other) => m_AppId == other.m_AppId;
        public override bool Equals(object obj) => obj is AppId_t other && Equals(other);
        public override int GetHashCode() => m_AppId.GetHashCode();
    }

    public struct CGameID
    {
        /// <summary>
        /// Nothing in this stub sets it, so every CGameID here is 0 and AppID() gives app 0, unlike
        /// Steamworks.NET, whose CGameID can be built from an id.
        /// </summary>
        readonly ulong m_GameID;
        /// <summary>The low 24 bits of the game id.</summary>
        public AppId_t AppID() => new AppId_t((uint)(m_GameID & 0xFFFFFF));
    }

    public struct FriendGameInfo_t
    {
        public CGameID m_gameID;
    }

    [Flags]
    public enum EFriendFlags { k_EFriendFlagImmediate = 0x04 }

    public enum EResult { k_EResultOK = 1, k_EResultFileNotFound = 9 }
}
