// Stand-in for Steamworks.NET (Steam client API): the signed-in user, apps and DLC, achievements, friends, images.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>The signed-in user has a fixed id that is no real account (account number 0) and a fixed name.</summary>
    public static class SteamUser
    {
        static CSteamID steamId = new CSteamID(76561197960265728UL);
        internal static string personaName = "Player";

        public static CSteamID GetSteamID() => steamId;

        /// <summary>For tests (not in Steamworks): signs in as another user.</summary>
        public static void SignIn(CSteamID id, string name) { steamId = id; personaName = name; }
    }

    /// <summary>Unpaid: the app has no DLC and none is owned or installed, and no beta branch is chosen, unless a test says so.</summary>
    public static class SteamApps
    {
        class Dlc { public AppId_t id; public string name; public bool available, installed; }

        static readonly List<Dlc> dlcs = new List<Dlc>();
        static string betaName;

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
            pchName = betaName == null ? "" : Truncate(betaName, cchNameBufferSize);
            return betaName != null;
        }

        /// <summary>For tests (not in Steamworks): adds a DLC of the app, owned and installed or not.</summary>
        public static void AddDlc(AppId_t appID, string name, bool available, bool installed) =>
            dlcs.Add(new Dlc { id = appID, name = name, available = available, installed = installed });

        /// <summary>For tests (not in Steamworks): takes a DLC a test added away again.</summary>
        public static void RemoveDlc(AppId_t appID) => dlcs.RemoveAll(d => d.id == appID);

        /// <summary>For tests (not in Steamworks): chooses a beta branch, or none with null.</summary>
        public static void SetCurrentBetaName(string name) => betaName = name;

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

    /// <summary>No friends and no avatars unless a test adds them.</summary>
    public static class SteamFriends
    {
        class Friend { public CSteamID id; public string name; public FriendGameInfo_t? game; }

        static readonly List<Friend> friends = new List<Friend>();
        static readonly Dictionary<CSteamID, int> avatars = new Dictionary<CSteamID, int>();

        public static int GetFriendCount(EFriendFlags iFriendFlags) => friends.Count;
        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) =>
            iFriend >= 0 && iFriend < friends.Count ? friends[iFriend].id : default;
        public static bool HasFriend(CSteamID steamIDFriend, EFriendFlags iFriendFlags) => Find(steamIDFriend) != null;
        /// <summary>A friend's name, or the signed-in user's own; "" for anyone else.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend) =>
            Find(steamIDFriend)?.name ?? (steamIDFriend.m_SteamID == SteamUser.GetSteamID().m_SteamID ? SteamUser.personaName : "");

        public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo)
        {
            var game = Find(steamIDFriend)?.game;
            pFriendGameInfo = game ?? default;
            return game.HasValue;
        }

        /// <summary>The image handle of the user's large avatar, 0 when the user has none.</summary>
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend) => avatars.TryGetValue(steamIDFriend, out var image) ? image : 0;

        /// <summary>For tests (not in Steamworks): adds a friend, playing the given game or none.</summary>
        public static void AddFriend(CSteamID id, string personaName, FriendGameInfo_t? gamePlayed = null) =>
            friends.Add(new Friend { id = id, name = personaName, game = gamePlayed });

        /// <summary>For tests (not in Steamworks): gives a user (a friend or the signed-in user) an RGBA avatar.</summary>
        public static void SetAvatar(CSteamID id, uint width, uint height, byte[] rgba) => avatars[id] = SteamUtils.AddImage(width, height, rgba);

        static Friend Find(CSteamID id) => friends.Find(f => f.id.m_SteamID == id.m_SteamID);
    }

    public static class SteamUtils
    {
        static readonly List<(uint width, uint height, byte[] rgba)> images = new List<(uint, uint, byte[])>();

        // Handles start at 1: 0 means no image.
        internal static int AddImage(uint width, uint height, byte[] rgba) { images.Add((width, height, rgba)); return images.Count; }

        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            bool valid = iImage >= 1 && iImage <= images.Count;
            pnWidth = valid ? images[iImage - 1].width : 0;
            pnHeight = valid ? images[iImage - 1].height : 0;
            return valid;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            if (iImage < 1 || iImage > images.Count) return false;
            var rgba = images[iImage - 1].rgba;
            if (nDestBufferSize < rgba.Length || pubDest.Length < rgba.Length) return false;
            Array.Copy(rgba, pubDest, rgba.Length);
            return true;
        }
    }
}
