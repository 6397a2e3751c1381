/*
 * Plays a named MasterAudio sound at this object's position as soon as it starts, applying the
 * loop flag and maximum hearing distance, and stops every instance of that sound name when the
 * object is destroyed.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class DimentionAudioSound : MonoBehaviour
{
    public string clipName;
    public bool loop = false;

    [Range(-3, 3)]
    public float pitch = 1f;

    [Range(0, 1)]
    public float volume = 1f;

    [Range(0, 500)]
    public int maxDistance = 50;

    private PlaySoundResult sound;

    private void Start()
    {
        sound = MasterAudio.PlaySound3DAtTransform(clipName, transform, volume, pitch);
        sound.ActingVariation.VarAudio.loop = loop;
        sound.ActingVariation.VarAudio.maxDistance = maxDistance;
    }

    private void OnDestroy()
    {
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound(clipName);
    }
}
