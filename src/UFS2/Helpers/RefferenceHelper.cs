using UnityEngine;

namespace UFS2.Helpers
{
    /// <summary>
    /// You can save your current rod, your current reel, your current lure or line handler and other when change rod.
    /// Or can easier get current scripts win another assets use RefferenceHelper
    /// </summary>
    public static class RefferenceHelper
    {
        //Always required FScriptsHandler scripts when player main will change
        //Save any coding from most common anywhere
        public static FRod GetCurrentRod()
        {
            // Nothing is cached, so a rod swap is seen on the next call.
            return FScriptsHandler.Instance.m_PlayerMain.currentRod;
        }

        public static FLure GetCurrentLure()
        {
            return FScriptsHandler.Instance.m_PlayerMain.currentRod.currentLure;
        }

        public static FLineHandler GetCurrentLineHandler()
        {
            // Only this getter tolerates a missing rod and returns null; the other rod getters
            // throw when currentRod is null.
            return FScriptsHandler.Instance.m_PlayerMain.currentRod?.fishingLine.currentLineHandler;
        }
        
        public static FReel GetCurrentReel()
        {
            return FScriptsHandler.Instance.m_PlayerMain.currentRod.currentReel;
        }

        public static FFishingLine GetCurrentFishingLine()
        {
            return FScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine;
        }

        public static FPlayer GetPlayerMain()
        {
            return FScriptsHandler.Instance.m_PlayerMain;
        }
    }
}
