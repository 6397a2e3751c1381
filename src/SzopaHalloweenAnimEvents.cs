using UnityEngine;

public class SzopaHalloweenAnimEvents : MonoBehaviour
{
    public AudioSource doorAudioSource;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Called from an animation event.
    /// </summary>
    public void PlayDoorOpenSound()
    {
        doorAudioSource.Play();
    }
}
