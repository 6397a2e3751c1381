/*
 * Adds hover and selection behavior to skill slots. Entering shows the highlight image, sets the
 * animator's "hovered" flag and raises a global hover event; leaving clears the flag and hides the
 * image unless the slot is selected. click clears every other slot so one stays selected, and
 * disabling a slot drops its selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class SkillHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject image;
    Animator anim;
    /// <summary>
    /// Keeps the highlight image visible after the pointer leaves.
    /// </summary>
    public bool isSelected;

    AudioSource audioSource;
    /// <summary>
    /// Needs at least one clip for hover and two for click.
    /// </summary>
    public AudioClip[] audioclips;

    [Header("Script already has sound events, dont add more")]
    [Space(10f)]
    public UnityEvent OnUISkillHover;
    public static event System.Action OnUIHoverSkillGlobal;
    public static event System.Action OnUIClickSkillGlobal;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        anim = GetComponent<Animator>();
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        image.gameObject.SetActive(true);
        anim.SetBool("hovered", true);
        playHoverSound();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isSelected)
        {
            image.gameObject.SetActive(false);
        }
        anim.SetBool("hovered", false);
    }

    void playHoverSound()
    {
        // Assigns the first clip and raises the shared hover event.
        audioSource.clip = audioclips[0];
        OnUIHoverSkillGlobal?.Invoke();
    }

    public void click()
    {
        UnselectOtherSlots();
        isSelected = true;
        audioSource.clip = audioclips[1];
        OnUIClickSkillGlobal?.Invoke();
    }

    /// <summary>
    /// Disabled slots reset here, which covers the inactive slots that FindObjectsOfType does not
    /// return.
    /// </summary>
    void OnDisable()
    {
        isSelected = false;
        image.gameObject.SetActive(false);
    }

    /// <summary>
    /// Finds every active SkillHover in the scene and deselects and hides all except this one.
    /// </summary>
    void UnselectOtherSlots()
    {
        SkillHover[] tmp = FindObjectsOfType<SkillHover>();
        for (int i = 0; i < tmp.Length; i++)
        {
            if (tmp[i] != this)
            {
                tmp[i].isSelected = false;
                tmp[i].image.gameObject.SetActive(false);
            }
        }
    }
}
