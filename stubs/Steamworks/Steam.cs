// Stand-in for Steamworks.NET (Steam client API): the signed-in user, apps and DLC, achievements, friends, images.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>The signed-in user has a fixed id that is no real account (account number 0) and a fixed name.</summary>
    public static class SteamUser
    {
        static readonly CSteamID steamId = new CSteamID(76561197960265728UL);
        internal static readonly string personaName = "Player";

        public static CSteamID GetSteamID() => steamId;
    }

    /// <summary>Unpaid: the app has no DLC and none is owned or installed unless a test adds one; no beta branch is chosen.</summary>
    public static class SteamApps
    {
        class Dlc { public AppId_t id; public string name; public bool available, installed; }

        static readonly List<Dlc> dlcs = new List<Dlc>();

        public static int GetDLCCount() => dlcs.Count;

        public static bool BGetDLCDataByIndex(int iDLC, out AppId_t pAppID, out bool pbAvailable, out string pchName, int cchNameBufferSize)
        {
            if (iDLC < 0 || iDLC >= dlcs.Count) { pAppID = default; pbAvailable = false; pchName = ""; return false; }
            var dlc = dlcs[iDLC];
            pAppID = dlc.id;
            pbAvailable = dlc.available;
            pchName = Truncate(dlc.name, cchNameBufferSize);
            return true;
        }

        public static bool BIsDlcInstalled(AppId_t appID) => dlcs.Exists(d => d.id == appID && d.installed);

        /// <summary>False outside any beta branch.</summary>
        public static bool GetCurrentBetaName(out string pchName, int cchNameBufferSize)
        {
            pchName = "";
            return false;
        }

        /// <summary>For tests (not in Steamworks): adds a DLC of the app, owned and installed or not.</summary>
        public static void AddDlc(AppId_t appID, string name, bool available, bool installed) =>
            dlcs.Add(new Dlc { id = appID, name = name, available = available, installed = installed });

        /// <summary>For tests (not in Steamworks): takes a DLC a test added away again.</summary>
        public static void RemoveDlc(AppId_t appID) => dlcs.RemoveAll(d => d.id == appID);

        // The buffer holds the text and its closing zero.
        static string Truncate(string text, int bufferSize) => text.Length < bufferSize ? text : text.Substring(0, Math.Max(0, bufferSize - 1));
    }

    /// <summary>Achievements are kept by name in memory; every name counts as one of the app's achievements.</summary>
    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>();

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            achieved.Add(pchName);
            return true;
        }

        /// <summary>There is no server to upload to: the achievements are already kept.</summary>
        public static bool StoreStats() => true;
    }

    /// <summary>No friends and no avatars.</summary>
    public static class SteamFriends
    {
        public static int GetFriendCount(EFriendFlags iFriendFlags) => 0;
        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) => default;
        public static bool HasFriend(CSteamID steamIDFriend, EFriendFlags iFriendFlags) => false;
        /// <summary>The signed-in user's own name; "" for anyone else.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend) =>
            steamIDFriend.m_SteamID == SteamUser.GetSteamID().m_SteamID ? SteamUser.personaName : "";

        public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo)
        {
            pFriendGameInfo = default;
            return false;
        }

        /// <summary>The image handle of the user's large avatar, 0 when the user has none.</summary>
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend) => 0;
    }

    /// <summary>No image exists: every image handle is invalid.</summary>
    public static class SteamUtils
    {
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            pnWidth = pnHeight = 0;
            return false;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize) => false;
    }
}
