/*
 * Drives the character-creation cosmetics panel. It tracks the selected category and ownership
 * filter, keeps the highlight on the category and filter buttons in step with them, and spawns
 * confirmation pop-ups under PopUpTransform. Other components find it with FindObjectOfType and
 * read PopUpTransform and RenderPopUp; RenderPopUp holds the one open render pop-up, or null when
 * none is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CharCreationUIManager : MonoBehaviour
{
    [SerializeField] private InputField SearchInputField;

    /// <summary>
    /// setCategory casts a button index straight to this enum, so these values must follow the
    /// order of CategoriesButtons.
    /// </summary>
    public enum Categories
    {
        All,
        Hairs,
        Shirts,
        Jackets,
        Pants,
        Boots,
        Hats,
        Accesories
    }

    public enum CategoriesFiltrs
    {
        All,
        Owned,
        Not_Owned,
        Available
    }

    [SerializeField] private GameObject CosmeticItemPrefab;
    [SerializeField] private Text acctualPanelName;

    [SerializeField] private Transform ContentTransform;

    public Categories categories = Categories.Hairs;
    public CategoriesFiltrs categoriesFiltr = CategoriesFiltrs.All;
    public Transform PopUpTransform;

    [SerializeField] private Button[] CategoriesButtons;
    [SerializeField] private Button[] CategoriesFiltrButtons;

    [HideInInspector] public GameObject RenderPopUp;

    [SerializeField] private GameObject CosmeticPopUpPrefab;
    [SerializeField] public CosmeticPopUpItem CurrentCosmeticPopUp;
    void Start()
    {
        // Index 0 is All, so the Hairs default on the field is replaced on the first frame.
        setCategory(0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setCategory(int id)
    {
        // Changing category always clears the search text and resets the filter to All,
        // highlighting the first filter button to match.
        SearchInputField.text = "";
        categories = (Categories)id;
        categoriesFiltr = CategoriesFiltrs.All;

        for (int i = 0; i < CategoriesButtons.Length; i++)
        {
            CategoriesButtons[i].GetComponent<Hover>().isSelected = false;
        }

        CategoriesButtons[id].GetComponent<Hover>().isSelected = true;

        for (int i = 0; i < CategoriesFiltrButtons.Length; i++)
        {
            CategoriesFiltrButtons[i].GetComponent<Hover>().isSelected = false;
        }

        CategoriesFiltrButtons[0].GetComponent<Hover>().isSelected = true;

        acctualPanelName.text = categories.ToString();
    }

    public void setCategoryFiltr(int filtrid)
    {
        // Unlike setCategory, this changes no button highlight.
        categoriesFiltr = (CategoriesFiltrs)filtrid;
        SearchInputField.text = "";
    }
    
    public void CreateCosmeticPopUp(string title, string content, Action action)
    {
        // Each call spawns a new pop-up and overwrites this reference; an earlier pop-up is not
        // removed here.
        CurrentCosmeticPopUp = Instantiate(CosmeticPopUpPrefab, PopUpTransform).GetComponent<CosmeticPopUpItem>();
        CurrentCosmeticPopUp.title = title;
        CurrentCosmeticPopUp.content = content;
        CurrentCosmeticPopUp.action = action;
    }
}
