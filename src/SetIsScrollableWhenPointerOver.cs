/*
 * Assigns `GameManager.Instance.CurrentlyScrollable` while the pointer is over this object:
 * `Content`, or this object's transform if `Content` is unset. It clears the value when the
 * pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SetIsScrollableWhenPointerOver : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Transform Content;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Content == null)
            GameManager.Instance.CurrentlyScrollable = gameObject.transform;
        else
            GameManager.Instance.CurrentlyScrollable = Content;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GameManager.Instance.CurrentlyScrollable = null;
    }

}
