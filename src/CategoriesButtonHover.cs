/*
 * Drives the Animator's "hovered" bool from pointer enter and exit. On click it raises the static
 * OnChangeQuestCategoryGlobal event, so any subscriber can react to a category change.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CategoriesButtonHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    Animator anim;

    public static event Action OnChangeQuestCategoryGlobal;

    public void OnPointerClick(PointerEventData eventData)
    {
        OnChangeQuestCategoryGlobal?.Invoke();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        anim.SetBool("hovered", true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        anim.SetBool("hovered", false);
    }

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        
    }
}
