/*
 * Gives an Image button hover and selection looks by swapping its sprite and colour, with
 * radio-style selection among the Hover components under the same parent. Pointer enter applies
 * the hover look, exit clears it, and a click deselects the others and selects this one. Update
 * applies the selected or normal look each frame from isSelected and isHover, so setting
 * isSelected from code takes effect on the next frame. Hovering also raises the static
 * OnUIHoverGlobal event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Hover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Sprite normalImage;
    public Sprite hoverImage;
    public Sprite selectImage;

    public Color normalColor = Color.white;
    public Color hoverColor = Color.white;
    public Color selectColor = Color.white;

    public bool useSelected = true;
    public bool selectOnStart;
    /// <summary>
    /// Other code can set this field. Update applies the selected look only while both it and
    /// useSelected are true.
    /// </summary>
    public bool isSelected;

    public Text[] useHighlightText;
    public Color normalHighlightTextColor;
    public Color highlightTextColor;

    /// <summary>
    /// Set between pointer enter and exit. While it is set, Update leaves an unselected button's
    /// hover look alone.
    /// </summary>
    bool isHover;
    Image currImage;
    Button currButton;
    public AudioSource hoverAudioSource;

    [Header("Script already has sound events, dont add more")]
    [Space(10)]
    public UnityEvent OnUIHover;

    public static event Action OnUIHoverGlobal;


    void Start()
    {
        currImage = GetComponent<Image>();
        currButton = GetComponent<Button>();
        if (currButton)
        {
            // The button's interactable state is read only here. A non-interactable button
            // disables this component, which stops Update and makes sibling clicks skip it.
            enabled = currButton.interactable;
        }
        if (normalImage != null)
        {
            currImage.sprite = normalImage;
        }
        currImage.color = normalColor;
        if (selectOnStart && useSelected)
        {
            if (selectImage != null)
            {
                currImage.sprite = selectImage;
            }
            currImage.color = selectColor;
            isSelected = true;
        }
    }

    void Update()
    {
        // The selected look is reapplied only when it differs from the current one. With a
        // selectImage the sprite comparison decides and the colour follows. Without one, only the
        // colour is compared.
        if (isSelected && useSelected)
        {
            if (selectImage)
            {
                if (selectImage != currImage.sprite)
                {
                    currImage.sprite = selectImage;
                    currImage.color = selectColor;
                    HighLightText(true);
                }
            } else if (currImage.color != selectColor)
            {
                currImage.color = selectColor;
                HighLightText(true);
            }
        } else if (!isHover) {
            if (selectImage)
            {
                if (selectImage == currImage.sprite)
                {
                    if (normalImage)
                    {
                        currImage.sprite = normalImage;
                    }
                    currImage.color = normalColor;
                }
            } else if (currImage.color != normalColor)
            {
                currImage.color = normalColor;
            }
        }
       
    }

    void HighLightText(bool enable)
    {
        // Each entry gets highlightTextColor or normalHighlightTextColor. An empty array does
        // nothing.
        for (int i = 0; i < useHighlightText.Length; i++)
        {
            if (enable)
            {
                useHighlightText[i].color = highlightTextColor;
            } else
            {
                useHighlightText[i].color = normalHighlightTextColor;
            }
        }
    }

    public void OnPointerClick(PointerEventData pointerEventData)
    {
        if (!useSelected)
        {
            return;
        }
        // Every Hover below the parent is cleared first, nested ones and this one included, and
        // then this one is selected. Among the enabled ones, only this one stays selected.
        UnCheckAllButtonsInParent();
        if (selectImage != null)
        {
            currImage.sprite = selectImage;
        }
        currImage.color = selectColor;
        isSelected = true;
    }

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        // On a selected button, Update usually puts the select look back on the next frame, so the
        // hover look mainly shows on unselected buttons.
        HighLightText(true);
        if (hoverImage != null)
        {
            currImage.sprite = hoverImage;
        }
        currImage.color = hoverColor;
        playHoverSound();
        isHover = true;
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        UnSelect();
    }

    /// <summary>
    /// Selected buttons keep highlighted text and their selected look. All others lose the text
    /// highlight and return to the normal sprite and colour.
    /// </summary>
    public void UnSelect()
    {
        if (isSelected && useSelected)
        {
            HighLightText(true);
        }else
        {
            HighLightText(false);
        }

        isHover = false;
        if (isSelected && useSelected)
        {
            return;
        }
        // currImage is null until Start has run, so an earlier exit or call changes only the text
        // colours and isHover.
        if (!currImage)
        {
            return;
        }
        if (normalImage != null)
        {
            currImage.sprite = normalImage;
        }
        currImage.color = normalColor;
    }

    void UnCheckAllButtonsInParent()
    {
        Hover[] buttons = transform.parent.GetComponentsInChildren<Hover>();
        foreach (Hover button in buttons)
        {
            if (button.enabled)
            {
                button.isSelected = false;
                // A sibling that is still under the pointer keeps its highlighted text.
                if (!button.isHover)
                {
                    button.HighLightText(false);
                }
            }
        }
    }

    void playHoverSound()
    {
        if (hoverAudioSource == null)
        {
            return;
        }
        // hoverAudioSource is only checked for null here. A hidden Image also suppresses the
        // global event.
        if (!GetComponent<Image>().enabled)
        {
            return;
        }
        OnUIHoverGlobal?.Invoke();
    }
}
