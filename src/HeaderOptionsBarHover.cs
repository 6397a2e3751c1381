/*
 * Swaps a header button's Image sprite between its starting sprite and a hover sprite, and raises
 * hover and click notifications through per-instance UnityEvents and through static events shared
 * by every instance. Start must run before the pointer handlers or Update, because it caches the
 * Image they read and records the sprite to restore. A selected button keeps the hover sprite
 * until it is deselected, and an unselected one falls back only after the pointer has left.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class HeaderOptionsBarHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// These are static, so one subscriber hears hovers and clicks from every header button in the
    /// scene.
    /// </summary>
    public static event Action OnUIHeaderOptionHoverGlobal;
    public static event Action OnUIHeaderOptionClickGlobal;

    public bool isMsg;
    public Sprite hoverSprite;
    public Sprite hoverMsgSprite;
    public GameObject msgButtonPanel;
    public Text msgButtonText;

    Image currImage;
    Sprite startSprite;

    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        currImage = GetComponent<Image>();
        startSprite = currImage.sprite;

        // isMsg, as set in the Inspector, decides whether the message panel starts visible;
        // otherwise its text is cleared and the panel is hidden.
        if (isMsg)
        {
            SetMsgButton(true, "Nowy sprzet");
        }
        else
        {
            SetMsgButton(false, "");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isSelected)
        {
            if (currImage.sprite != hoverSprite)
            {
                currImage.sprite = hoverSprite;
            }
        }
        else if (currImage.sprite != startSprite)
        {
            if (!isHover)
            {
                currImage.sprite = startSprite;
            }
        }
    }

    public void SetMsgButton(bool visable = false, string msgText = "")
    {
        if (visable)
        {
            isMsg = true;
            msgButtonText.text = msgText;
            msgButtonPanel.SetActive(true);
        }
        else
        {
            isMsg = false;
            msgButtonText.text = "";
            msgButtonPanel.SetActive(false);
        }
    }

    public bool isSelected;
    bool isHover;

    [Header("Script already has sound events, dont add more")]
    [Space(10)]
    public UnityEvent OnUIHeaderOptionHover;
    public UnityEvent OnUIHeaderOptionClick;
    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        isHover = true;
        currImage.sprite = hoverSprite;
        playHoverSound();
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        isHover = false;
        if (isSelected) return;
        currImage.sprite = startSprite;
    }

    private void playHoverSound()
    {
        OnUIHeaderOptionHover?.Invoke();
        OnUIHeaderOptionHoverGlobal?.Invoke();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnUIHeaderOptionClick?.Invoke();
        OnUIHeaderOptionClickGlobal?.Invoke();
    }
}
