/*
 * Shows a hover image and plays audioclips[0] while the pointer is over a locked cosmetic tile,
 * and hides the image on exit; click plays audioclips[1].
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CosmeticLockedHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject image;
    AudioSource audioSource;
    public AudioClip[] audioclips;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void playHoverSound()
    {
        audioSource.clip = audioclips[0];
        audioSource.Play();
    }

    public void click()
    {
        audioSource.clip = audioclips[1];
        audioSource.Play();
    }

    
    /// <summary>
    /// Unlike CosmeticHover, no level check is made here.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        image.gameObject.SetActive(true);
        playHoverSound();
    }


    public void OnPointerExit(PointerEventData eventData)
    {
        image.gameObject.SetActive(false);
    }
}
