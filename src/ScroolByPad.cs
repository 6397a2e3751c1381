/*
 * Lets the gamepad's right stick scroll a ScrollRect while the pointer is over it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ScroolByPad : MonoBehaviour , IPointerEnterHandler, IPointerExitHandler
{
    public Texture2D cursorTexture;
    private ScrollRect scrollRect;
    private bool isOnScroll;
    void Start()
    {
        scrollRect = this.GetComponent<ScrollRect>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!scrollRect)
        {
            return;
        }


        if (isOnScroll && Gamepad.current != null)
        {
            // Unscaled time keeps scrolling working while the game is paused; a full stick push
            // moves about the whole scroll range per second.
            scrollRect.verticalNormalizedPosition += Time.unscaledDeltaTime * Gamepad.current.rightStick.ReadValue().y;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isOnScroll = true;

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isOnScroll = false;
    }

  



}
