/*
 * Applies the audio settings in the residence and removes aquarium fish objects by uid. Its own
 * AudioSource is treated as music and follows the music volume on every frame, while the other
 * sources found at Start get the effects volume once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Residence : Singleton<Residence>
{
    public GameObject[] exitPanelText;
    public Aquarium[] residenceAquariums;
    PlayerResidence playerResidence;

    //Audio
    AudioSource audioSource;
    /// <summary>
    /// Snapshot of the AudioSources present when Start ran; sources created later are not included.
    /// </summary>
    List<AudioSource> allAudioSources = new List<AudioSource>();


    private void Start()
    {
        playerResidence = FindObjectOfType<PlayerResidence>();
        audioSource = GetComponent<AudioSource>();
        allAudioSources.AddRange(FindObjectsOfType<AudioSource>());
        AffectSoundVolume();
    }

    void SetsMusicVolume()
    {
        if (audioSource == null)
            return;
        
        // The setting is scaled by 0.1, so MusicVolume 7 gives 0.7. This is skipped while no
        // profile is selected (index -1), and the volume is written only when it differs.
        if (GameManager.Instance._playerData.currentPlayerProfileIndex != -1)
        {
            if (audioSource.volume != Singleton<SaveDataManager>.Instance.SettingsData.MusicVolume * 0.1f)
            {
                audioSource.volume = (Singleton<SaveDataManager>.Instance.SettingsData.MusicVolume * 0.1f);
            }
        }
    }

    public void AffectSoundVolume()
    {
        List<AudioSource> effectAudioSources = new List<AudioSource>();
        foreach (AudioSource audioS in allAudioSources)
        {
            if (audioS != null &&
                audioS != audioSource)
            {
                bool isUsingMixer = audioS.outputAudioMixerGroup != null;
                bool isUsingMasterAudio = audioS.gameObject.GetComponentInParent<DarkTonic.MasterAudio.MasterAudio>() != null;

                // The music source and any source routed to a mixer group or placed under
                // MasterAudio are excluded; all others get the effects volume times 0.1.
                if (!isUsingMixer && !isUsingMasterAudio) //Not musics
                {
                    effectAudioSources.Add(audioS);
                }
            }
        }
        effectAudioSources.ForEach(element =>
        {
            element.volume = Singleton<SaveDataManager>.Instance.SettingsData.FXVolume * 0.1f;
        });
    }

    void Update()
    {

        SetsMusicVolume();
    }

    private void FixedUpdate()
    {

    }

    /// <summary>
    /// Removes and destroys the scene object of every fish with this uid in any residence aquarium;
    /// save data is left untouched.
    /// </summary>
    public void DeleteFishAquarium(int uid)
    {
        for (int i = 0; i < residenceAquariums.Length; i++)
        {
            for (int j = 0; j < residenceAquariums[i].aquariumFishList.Count; j++)
            {
                if (residenceAquariums[i].aquariumFishList[j].uid == uid)
                {
                    Destroy(residenceAquariums[i].aquariumFishList[j].gameObject);
                    residenceAquariums[i].aquariumFishList.RemoveAt(j);
                }
            }
        }
    }
}
