// Stand-in for Heathen's Steamworks Foundation (Steam helpers for Unity): the app's settings and a user's data.
using Steamworks;
using UnityEngine;

namespace HeathenEngineering.SteamApi.Foundation
{
    public class SteamSettings
    {
        public static SteamSettings current { get; } = new SteamSettings();
        /// <summary>The library's default: Steamworks' public test app (480).</summary>
        public AppId_t applicationId = new AppId_t(480);
    }

    /// <summary>The signed-in user's data.</summary>
    public class SteamUserData : ScriptableObject
    {
        public string DisplayName => SteamFriends.GetFriendPersonaName(SteamUser.GetSteamID());
    }
}
