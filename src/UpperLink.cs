using UnityEngine;
using UnityEngine.UI;

public class UpperLink : MonoBehaviour
{
    public Text nameText;
    public bool useSelected = true;
    public int categoryIndex;
    public string subCategory;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clicks are ignored when useSelected is false.
    /// </summary>
    public void SelectByClick()
    {
        if (!useSelected)
            return;

        // An empty subCategory shows the whole category. A null subCategory goes to the else
        // branch and is used as a sort name.
        if (subCategory == "")
            FindObjectOfType<ShopManager>().ShowCategoryAndSubCategory(categoryIndex);
        else
            StartCoroutine(FindObjectOfType<ShopManager>().ShowItemsCoroutine(subCategory));
    }
}
