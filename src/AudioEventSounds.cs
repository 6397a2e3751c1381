/*
 * Turns pointer hover and click on a UI element into global notifications that any listener can
 * subscribe to, with two serialized flags choosing which of the two this element reports.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AudioEventSounds : MonoBehaviour , IPointerClickHandler, IPointerEnterHandler
{
    #region Region Events

    #region Region Delegate events

    public static event System.Action OnUIHeaderOptionHoverGlobal;
    public static event System.Action OnUIHeaderOptionClickGlobal;

    #endregion

    #endregion

    #region Variables

    [SerializeField] private bool useOnHover;
    [SerializeField] private bool useOnClick;

    #endregion

    #region Unity Event Methods

    private void Start()
    {
    }

    //When button is clicked
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!useOnClick)
            return;

        // The null check skips the call when nothing has subscribed, because invoking an event
        // with no subscribers would throw.
        if (OnUIHeaderOptionClickGlobal != null) OnUIHeaderOptionClickGlobal();
    }

    //When button is entered / hover
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!useOnHover)
            return;

        if (OnUIHeaderOptionHoverGlobal != null) OnUIHeaderOptionHoverGlobal();
    }

    #endregion
}
