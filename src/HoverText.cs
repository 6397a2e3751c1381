/*
 * Gives a Text hover and radio-style selection by colour. Hovering sets hoverColor and raises the
 * static OnUIHoverTextGlobal event, and exit restores normalColor unless the text is selected. A
 * click selects this text after deselecting every selected HoverText with the same groupId under
 * the same parent. EnsureText fetches the Text lazily and records its starting colour, so another
 * instance can reset this one before this one's Start has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class HoverText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [HideInInspector]
    public Text currText;
    [HideInInspector]
    public Color normalColor;
    public Color hoverColor;

    public bool useSelected = true;
    public bool selectOnStart;
    public bool isSelected;

    /// <summary>
    /// Only texts sharing a groupId deselect each other, so several groups can share one parent.
    /// </summary>
    public int groupId;

    AudioSource hoverAudioSource;

    [Header("Script already has sound events, dont add more")]
    [Space(10)]
    public UnityEvent OnUITextHover;

    public static event Action OnUIHoverTextGlobal;


    void Start()
    {
        EnsureText();
        hoverAudioSource = GetComponent<AudioSource>();
        // The normal colour is taken from the text when it is first fetched, so the hidden
        // inspector value is replaced.
        if (selectOnStart)
        {
            isSelected = true;
            currText.color = hoverColor;
        }
    }

    /// <summary>
    /// The normal colour is captured only on the first fetch. This must happen before any hover
    /// colour is applied, or hoverColor would be recorded as the normal colour.
    /// </summary>
    void EnsureText()
    {
        if (!currText)
        {
            currText = GetComponent<Text>();
            normalColor = currText.color;
        }
    }

    void UnCheckAllTextInParent()
    {
        HoverText[] texts = transform.parent.GetComponentsInChildren<HoverText>();
        foreach (HoverText text in texts)
        {
            // Only selected texts are reset. EnsureText covers a sibling whose Start has not run
            // yet, whose currText would still be null.
            if (text.groupId == groupId)
            {
                    if (text.isSelected)
                    {
                        text.isSelected = false;
                        text.EnsureText();
                        text.currText.color = text.normalColor;
                    }
            }
        }
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        SelectItem();
    }

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        // Uses currText directly, so it relies on Start having fetched it first.
        currText.color = hoverColor;
        OnUIHoverTextGlobal?.Invoke();
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        if (isSelected)
        {
            return;
        }
        currText.color = normalColor;
    }

    public void SelectItem()
    {
        if (!useSelected)
        {
            return;
        }
        EnsureText();
        // This also clears this text if it was selected. It is selected again straight after, so
        // clicking an already selected text leaves it selected.
        UnCheckAllTextInParent();
        currText.color = hoverColor;
        isSelected = true;
    }
}
