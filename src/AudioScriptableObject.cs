/*
 * Stores playback settings for one named MasterAudio sound as an asset and plays it either in 2D
 * or in 3D at a transform. It keeps the result of the last play so that a later pitch change can
 * act on it. Each play call overwrites that result, so only the most recent instance is adjusted.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

[CreateAssetMenu(fileName = "AudioSampleSO", menuName = "UFS2/Audio/Create Audio", order = 1)]
public class AudioScriptableObject : ScriptableObject
{
    #region Actions

    public string clipName;
    public bool loop = false;

    [Range(-3, 3)]
    public float pitch = 1f;

    [Range(0, 1)]
    public float volume = 1f;

    [Range(0, 100)]
    public int maxDistance = 50;

    private PlaySoundResult sound;

    public void Play(Transform transform)
    {
        sound = MasterAudio.PlaySound3DAtTransform(clipName, transform, volume, pitch);
        if (sound == null)
            return;
        sound.ActingVariation.VarAudio.loop = loop;
        sound.ActingVariation.VarAudio.maxDistance = maxDistance;
    }

    public void Play2D()
    {
        sound = MasterAudio.PlaySound(clipName, volume, pitch);
        if (sound == null)
            return;
        sound.ActingVariation.VarAudio.loop = loop;
    }

    public void PlayMultiplier(float value, Transform transform)
    {
        // Scales both volume and pitch by (1 + value): with volume 0.5, pitch 1 and value 0.2, the
        // sound plays at volume 0.6 and pitch 1.2.
        sound = MasterAudio.PlaySound3DAtTransform(clipName, transform, volume + (volume * value), pitch + (pitch * value));
        if (sound == null)
            return;
        sound.ActingVariation.VarAudio.loop = loop;
        sound.ActingVariation.VarAudio.maxDistance = maxDistance;
    }

    public void Stop()
    {
        // Stops every playing instance with this clip name, including ones started elsewhere.
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound(clipName);
        sound = null;
    }

    public void SetPitchVolume(float pitch, float volume)
    {
        if (sound == null)
            return;

        sound.ActingVariation.VarAudio.pitch = this.pitch + pitch;
    }



    #endregion
}
