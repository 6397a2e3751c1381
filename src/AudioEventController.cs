/*
 * Keeps one persistent object that owns the game's audio event components. On Start it finds each
 * event component among its children and publishes it through a static field, so other code can
 * reach it without holding a reference. Awake marks the object to survive scene loads.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioEventController : MonoBehaviour
{
    #region Region Properties

    #region Audios Mixer

    [SerializeField] private AudioMixerGroup audioMixerGroup;
    public AudioMixerGroup AudioMixerGroup
    {
        get { return audioMixerGroup; }
        set { audioMixerGroup = value; }
    }

    #endregion

    #region Variables

    #region Audio Events

    public static RodsAudioEvents rodsAudiosEvents;
    public static ReelsAudioEvents reelsAudiosEvents;
    public static FishAudioEvents fishAudiosEvents;
    public static PlayerAudioEvents playerAudiosEvents;
    public static ResidenceAudioEvents residenceAudiosEvents;

    #endregion

    #endregion

    #endregion

    #region Unity Events

    // Use this for initialization
    private void Start()
    {
        // These static fields stay null until Start runs, and each one stays null if no child
        // carries that component.
        rodsAudiosEvents = GetComponentInChildren<RodsAudioEvents>();
        reelsAudiosEvents = GetComponentInChildren<ReelsAudioEvents>();
        fishAudiosEvents = GetComponentInChildren<FishAudioEvents>();
        playerAudiosEvents = GetComponentInChildren<PlayerAudioEvents>();
        residenceAudiosEvents = GetComponentInChildren<ResidenceAudioEvents>();
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }



    #endregion
}
