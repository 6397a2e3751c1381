/*
 * Serializable holder wrapping one list of Unity audio clips.
 */
using System.Collections.Generic;

namespace Artngame.SKYMASTER
{
    /// <summary>
    /// Lets Unity save and show this class's instances.
    /// </summary>
    [System.Serializable]
    public class biomeMusicTracks
    {
        public List<UnityEngine.AudioClip> list;
    }
}
