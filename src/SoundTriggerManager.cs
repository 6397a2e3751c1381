/*
 * Plays an AudioSource on start, on trigger entry or in a repeating loop, depending on the
 * inspector flags. With OdtwarzajNaStart and no Powtarzanie, it plays once after
 * OpoznienieNaStartWSek. With Powtarzanie, the loop starts after that delay. Entering the trigger
 * plays the sound once, only when Powtarzanie is off.
 */
using UnityEngine;

public class SoundTriggerManager : MonoBehaviour
{
    #region References
    [SerializeField]
    private AudioSource audioSource;
    #endregion

    #region Values

    [Space(10)]
    [SerializeField]
    private bool OdtwarzajNaStart;

    [SerializeField]
    private float OpoznienieNaStartWSek;

    [Space(10)]
    [SerializeField]
    private bool Powtarzanie;

    [SerializeField]
    private float CzasPowtarzaniaWSek;

    [Space(10)]
    [SerializeField]
    private float OpoznienieTriggeraWSek;

    private bool soundPlayed;

    #endregion

    void Start()
    {
        if(OdtwarzajNaStart)
        {
            if(!Powtarzanie)
            {
                audioSource.PlayDelayed(OpoznienieNaStartWSek);
            } else
            {
                // RepeatDelayed runs after the start delay and then schedules the loop.
                Invoke("RepeatDelayed", OpoznienieNaStartWSek);
            }
        }  
    }

    #region TRIGGER

    private void OnTriggerEnter(Collider other)
    {
        // soundPlayed limits trigger playback to the first entry by any collider.
        if(!soundPlayed && !Powtarzanie)
        {
            audioSource.PlayDelayed(OpoznienieTriggeraWSek);
            soundPlayed = true;
        }
    }

    #endregion

    #region REPEAT
    private void RepeatDelayed()
    {
        // The first play comes 0.1 s after the loop starts. Later plays repeat every clip length
        // plus CzasPowtarzaniaWSek, so a 3 s clip with 2 s gives a play every 5 s.
        InvokeRepeating("ASPlay", 0.1f, audioSource.clip.length + CzasPowtarzaniaWSek);
    }

    private void ASPlay()
    {
        audioSource.Play();
    }
    #endregion

    #region GIZMOSDRAW 
    private void OnDrawGizmos() //Triggerki
    {
        Gizmos.color = Color.yellow;

        // The box uses local scale at the world position, ignoring rotation and parent scale.
        Gizmos.DrawWireCube(transform.position, gameObject.transform.localScale);
    }
    #endregion
}
