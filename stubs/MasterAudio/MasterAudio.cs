// Stand-in for Master Audio (DarkTonic.MasterAudio, audio manager): sound groups and their playing variation.
// Nothing sounds; a play call answers that it played, with a variation whose AudioSource keeps what the caller sets.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        static readonly Dictionary<string, SoundGroupVariation> variations = new Dictionary<string, SoundGroupVariation>();
        static readonly HashSet<string> mutedGroups = new HashSet<string>();

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null) =>
            Play(sType, null, volumePercentage, pitch);

        public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null) =>
            Play(sType, sourceTrans, volumePercentage, pitch);

        /// <summary>Nothing is playing, so nothing is stopped.</summary>
        public static void StopAllOfSound(string sType) { }

        public static void MuteGroup(string sType, bool shouldCheckMuteStatus = true) => mutedGroups.Add(sType);
        public static void UnmuteGroup(string sType, bool shouldCheckMuteStatus = true) => mutedGroups.Remove(sType);

        /// <summary>Each sound type has one variation object, under the scene's MasterAudio object (made on first use).</summary>
        static PlaySoundResult Play(string sType, Transform sourceTrans, float volume, float? pitch)
        {
            if (!variations.TryGetValue(sType, out var variation) || !variation)
            {
                var manager = FindObjectOfType<MasterAudio>() ?? new GameObject("MasterAudio").AddComponent<MasterAudio>();
                var group = new GameObject(sType);
                group.transform.SetParent(manager.transform);
                variation = group.AddComponent<SoundGroupVariation>();
                variation.VarAudio = group.AddComponent<AudioSource>();
                variations[sType] = variation;
            }
            if (sourceTrans != null) variation.transform.position = sourceTrans.position;
            variation.VarAudio.volume = volume;
            if (pitch.HasValue) variation.VarAudio.pitch = pitch.Value;
            return new PlaySoundResult { SoundPlayed = true, ActingVariation = variation };
        }
    }

    public class PlaySoundResult
    {
        public bool SoundPlayed { get; set; }
        public SoundGroupVariation ActingVariation { get; set; }
    }

    public class SoundGroupVariation : MonoBehaviour
    {
        public AudioSource VarAudio;
    }
}
