/*
 * Drives one row of the fish net list. FishNetView fills species, weight, uid, index and price
 * before Start, and Start then shows the icon, name, weight and length, price, stars, an
 * alternating background and which add buttons are usable. The sell, release, trophy and aquarium
 * actions end in DestroyFishItem, which removes the matching saved entry and fires the row's
 * Destroy animation trigger. DestroyEvent then destroys the row, rebuilds the whole list through
 * FishNetView and, once the net is empty, switches Home to content 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishNetItem : MonoBehaviour
{
    public int indexOfList;
    [HideInInspector]
    public int uid;
    public Text numberText;
    public Image fishIconImage;
    public Text fishNameText;
    public Text fishWeightText;
    public Text fishPriceText;
    public FishNetStars fishNetStars;
    public Button addAquariumButton;
    public Button addTrophyButton;
    public Transform canvasTransform;
    [HideInInspector]
    public GameManager.FishSpecies fishSpecies;
    [HideInInspector]
    public float fishWeight;
    public float price;
    public Sprite[] backgrounds;

    
    void Start()
    {
        fishNetStars.SetStarsByFishWeight(fishSpecies,fishWeight);
        fishIconImage.sprite = GameManager.Instance.gameFish[(int)fishSpecies].GetFishIcon(fishWeight);
        fishNameText.text = GameManager.Instance.gameFish[(int)fishSpecies].GetFishName();
        fishWeightText.text = GameManager.Instance.ConvertWeight(fishWeight) +" / "+ GameManager.Instance.ConvertWeightFishToLengthWithUnit(fishSpecies, fishWeight);
        fishPriceText.text = "$ "+ price.ToString();
        SetBackground();
        ValidateAddsOptions();
    }

    public void Show3D()
    {
        // Only one item viewer may be open at a time, so a click while one is showing does
        // nothing.
        if (GameManager.Instance.currentItemsViewer)
            return;

        GameObject model = GameManager.Instance.gameFish[(int)fishSpecies].GetFishModel(fishWeight);
        FFish fFish = model.GetComponent<FFish>();
        // Behaviour, ragdoll, physics and IK are switched off so the model stays still for
        // viewing, and the 0.2 scale shrinks it for the viewer.
        fFish.enabled = false;
        model.GetComponent<FFishRagDoll>().enabled = false;
        model.GetComponent<Rigidbody>().isKinematic = true;
        model.GetComponent<RootMotion.FinalIK.CCDIK>().enabled = false;
        model.transform.localScale = Vector3.one * 0.2f;
        string fishName = GameManager.Instance.gameFish[(int)fishSpecies].GetFishName();
        GameManager.Instance.ShowItemViewer(model, canvasTransform, fishName, null);
    }

    public void SellFish()
    {
        // Cash is credited before the saved entry is removed; SellFishNoSound performs the same
        // steps.
        GameManager.Instance._playerData.AddSubPlayerCashValue(price);
        DestroyFishItem(); 
    }
    public void SellFishNoSound()
    {
        GameManager.Instance._playerData.AddSubPlayerCashValue(price);
        DestroyFishItem();
    }

    public void ReleaseFish()
    {
        DestroyFishItem();
    }

    public void AddToTrophy()
    {
        // The row is removed only when the player data reports the fish was added; otherwise it
        // stays in the net.
        if(GameManager.Instance._playerData.AddFishToTrophy(fishSpecies, fishWeight))
            DestroyFishItem();
    }
    public void AddToAquarium()
    {
        if (GameManager.Instance._playerData.AddFishToAquarium(fishSpecies, fishWeight))
            DestroyFishItem();
    }

    public void ValidateAddsOptions()
    {
        // A return of -1 means no aquarium space fits this weight, so the button is disabled and
        // its Hover effect is turned off.
        if(GameManager.Instance._playerData.CheckFreeSpacesInAquariumAndGetIndex(fishWeight) == -1)
        {
            addAquariumButton.interactable = false;
            addAquariumButton.GetComponent<Hover>().enabled = false;
        }
        else
        {
            addAquariumButton.interactable = true;
        }

        // For trophies only -2 disables the button; any other return, including -1, leaves it
        // interactable.
        if (GameManager.Instance._playerData.CheckTrophyAndGetIndex(fishSpecies, fishWeight) == -2)
        {
            addTrophyButton.interactable = false;
            addTrophyButton.GetComponent<Hover>().enabled = false;
        }
        else
        {
            addTrophyButton.interactable = true;
        }
           
    }

    public void SetBackground()
    {
        int index = indexOfList;
        numberText.text = (1 + index).ToString();
        // Rows alternate between the two sprites. For example, indexOfList 3 shows the number 4 on
        // backgrounds[1].
        if (index % 2 == 0)
        {
            GetComponent<Image>().sprite = backgrounds[0];
        }
        else
        {
            GetComponent<Image>().sprite = backgrounds[1];
        }
    }

    private void DestroyFishItem()
    {
        // The saved entry is found by uid, not by indexOfList.
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet[i].uid == uid)
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.RemoveAt(i);
                // The trigger only starts the removal animation; the GameObject itself is
                // destroyed in DestroyEvent.
                GetComponent<Animator>().SetTrigger("Destroy");
           
            }
        }
    }
    public void PlayOnClickSound()
    {
        GameManager.Instance.PlayOnClickSound();
    }

    public void DestroyEvent()
    {
        // Unity defers Destroy to the end of the frame, so this row still exists while
        // BuildFishList clears and refills the container.
        Destroy(gameObject);
        FindObjectOfType<FishNetView>().BuildFishList();
        // When the last fish is gone, Home switches to content 1, if a Home is present.
        if(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerFishNet.Count == 0)
        {
            Home home = FindObjectOfType<Home>();
            if (home)
                home.ShowContent(1);
        }

        
    }
}
