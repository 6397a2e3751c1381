/*
 * Shows hover art and action buttons on a cosmetic item tile, but only when the player's level
 * reaches the Itemlevel of the parent CosmeticItem. It plays audioclips[0] on hover and
 * audioclips[1] on click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CosmeticHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject image;
    AudioSource audioSource;
    Animator animator;
    public AudioClip[] audioclips;

    [SerializeField] private GameObject[] ItemButtons;

    private CharCreationUIManager charCreation;
    private CosmeticItem cosmeticItem;

    void Start()
    {
        charCreation = FindObjectOfType<CharCreationUIManager>();
        cosmeticItem = GetComponentInParent<CosmeticItem>();
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void playHoverSound()
    {
        audioSource.clip = audioclips[0];
        audioSource.Play();
    }

    public void click()
    {
        audioSource.clip = audioclips[1];
        audioSource.Play();
    }

    public void BuyButton()
    {
        // The pop-up is built through the shared CharCreationUIManager; the action passed here
        // only writes a log message.
        charCreation.CreateCosmeticPopUp("Zakupiæ Przedmiot?", "Czy na pewno chcesz zakupiæ ten przedmiot?", delegate
        {
            Debug.Log("Zakupiono Przedmiot");
        });
    }
    void CantBuy()
    {
        animator.SetTrigger("cantbuy");
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerLevel >= cosmeticItem.Itemlevel)
        {
            image.gameObject.SetActive(true);

            // All buttons are hidden first, so only ItemButtons[0] ends up visible.
            for (int i = 0; i < ItemButtons.Length; i++)
            {
                ItemButtons[i].SetActive(false);
            }

            playHoverSound();
            ItemButtons[0].SetActive(true);

            // While a large render pop-up is open, the buy button stays visible but cannot be
            // clicked.
            if(charCreation.RenderPopUp != null)
            {

                ItemButtons[0].GetComponent<Button>().interactable = false;
            }
            else
            {
                ItemButtons[0].GetComponent<Button>().interactable = true;
            }
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving hides everything whatever the player's level, which also covers tiles that
        // showed nothing on enter.
        for (int i = 0; i < ItemButtons.Length; i++)
        {
            ItemButtons[i].SetActive(false);
        }
        image.gameObject.SetActive(false);

    }
}
