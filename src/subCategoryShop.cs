/*
 * Makes a sub-category label clickable: clicking sets the shop's category and current
 * sub-category, then starts ShopManager's item listing filtered by sortingName.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class subCategoryShop : MonoBehaviour, IPointerClickHandler
{

    /// <summary>
    /// Replaced in Start by the Text on this same object.
    /// </summary>
    [HideInInspector]
    public Text nameText;
    public string sortingName = "";
    public ShopManager.Categories category;
    ShopManager shopManager;

    // Start is called before the first frame update
    void Start()
    {
        nameText = GetComponent<Text>();
        shopManager = FindObjectOfType<ShopManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Category and current sub-category are stored before the coroutine starts, so the listing
    /// sees the new values.
    /// </summary>
    public void OnPointerClick(PointerEventData pointerEventData)
    {
        shopManager.categories = category;
        shopManager.currentSubCategory = gameObject;
        StartCoroutine(shopManager.ShowItemsCoroutine(sortingName));
    }
}
