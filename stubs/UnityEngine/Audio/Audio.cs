// Stand-in for the Unity engine's audio: AudioSource, AudioClip, AudioListener and the audio mixer. Settings are
// kept and a source "plays" for its clip's length (or until stopped, when looping); nothing sounds.

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        /// <summary>Length in seconds; clips come from assets, which the stand-in does not load.</summary>
        public float length { get; }
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public partial class AudioSource : Behaviour
    {
        bool playing;
        float startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; }

        /// <summary>True from the (delayed) start until the clip's length has passed at this pitch, or always when looping.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null || Time.unscaledTime < startTime) return false;
                return loop || pitch == 0 || Time.unscaledTime - startTime < clip.length / Mathf.Abs(pitch);
            }
        }

        public void Play() => PlayDelayed(0f);
        public void PlayDelayed(float delay) { playing = true; startTime = Time.unscaledTime + delay; }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        /// <summary>A one-shot plays beside the source's clip and does not change isPlaying.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object { }

    /// <summary>A mixer whose exposed parameters keep the values set.</summary>
    public partial class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
    }
}
