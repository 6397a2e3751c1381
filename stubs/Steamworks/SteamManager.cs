// Stand-in for Steamworks.NET's SteamManager (the component that starts the Steam API): Steam is always ready.
using UnityEngine;

/// <summary>There is no Steam client: the stand-in API answers at once, so it counts as initialised from the start.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized => true;
}
