/*
 * Fills one list row for a saved aquarium fish and runs the row's sell, release, trophy and
 * 3D-view actions. Refresh draws the name, icon, weights, price, feed and lifetime bars and a
 * warning sign from fields set on the row. It then sets the alternating background and the trophy
 * button state. Removal goes through DestroyFishItem, which plays the row's Destroy animation only
 * if uid is still in save aquarium aquariumIndex. DestroyEvent, separately, asks PlayerResidence
 * to delete the fish by uid.
 */
using UnityEngine;
using UnityEngine.UI;

public class AquariumFishItem : MonoBehaviour
{
    public int aquariumIndex;
    public int indexOfList;
    public int uid;
    public float currentFeed;
    public long dropTime;
    public float lifetime;
    public Text numberText;
    public Image fishIconImage;
    public Text fishNameText;
    public Text fishWeightText;
    public Text fishGrowthWeightText;
    public Transform canvasTransform;
    public Text fishPriceText;
    public Button addTrophyButton;
    public Image warningSignImage;
    public Image feedImageProgress;
    public Image lifetimeImageProgress;
    [HideInInspector]
    public GameManager.FishSpecies fishSpecies;
    [HideInInspector]
    public float fishWeight;
    [HideInInspector]
    public float growthWeight;

    public Sprite[] backgrounds;
    private PlayerResidence playerResidence;

    void Start()
    {
        playerResidence = FindObjectOfType<PlayerResidence>();
        Refresh();
    }

    void Update()
    {

    }

    public void Refresh()
    {
        int totalHours = Mathf.FloorToInt((ServerManager.Instance.serverTime - dropTime) / 3600);
        // Icon, weight text and price all use base plus growth weight.
        fishIconImage.sprite = GameManager.Instance.gameFish[(int)fishSpecies].GetFishIcon(fishWeight + growthWeight);
        fishNameText.text = GameManager.Instance.gameFish[(int)fishSpecies].GetFishName();
        fishWeightText.text = GameManager.Instance.ConvertWeight(fishWeight + growthWeight) + " / " + GameManager.Instance.ConvertWeightFishToLengthWithUnit(fishSpecies, fishWeight + growthWeight);

        // Growth under 0.01 hides the label.
        if (growthWeight > 0.01f)
        {
            fishGrowthWeightText.text = "+ " + GameManager.Instance.ConvertWeight(growthWeight);
        }
        else
        {
            fishGrowthWeightText.enabled = false;
        }


        fishPriceText.text = "$ " + GameManager.Instance.GetFishPrice((int)fishSpecies, fishWeight + growthWeight).ToString();
        feedImageProgress.fillAmount = currentFeed;
        // lifetime counts up, so the bar shows what is left: lifetime 0.85 fills 0.15 and turns
        // red.
        lifetimeImageProgress.fillAmount = 1.0f - lifetime;

        // The feed check sets the warning either way. The lifetime check after it can only turn it
        // on, so low lifetime keeps the sign lit even with enough feed.
        if (feedImageProgress.fillAmount < 0.2f)
        {
            feedImageProgress.color = Color.red;
            warningSignImage.gameObject.SetActive(true);
        }
        else
        {
            feedImageProgress.color = Color.white;
            warningSignImage.gameObject.SetActive(false);
        }

        if (lifetimeImageProgress.fillAmount < 0.2f)
        {
            lifetimeImageProgress.color = Color.red;
            warningSignImage.gameObject.SetActive(true);
        }

        SetBackground();

        ValidateAddsOptions();
    }

    public void SellFish()
    {
        // Cash is credited for total weight before the removal animation.
        float fishPrice = GameManager.Instance.GetFishPrice((int)fishSpecies, fishWeight + growthWeight);
        GameManager.Instance._playerData.AddSubPlayerCashValue(fishPrice);
        DestroyFishItem();
    }

    public void ReleaseFish()
    {
        DestroyFishItem();
    }

    public void Show3D()
    {
        // The preview model is picked by base weight alone, then frozen and shrunk to 0.2 scale
        // for the viewer.
        var clone = GameManager.Instance.gameFish[(int)fishSpecies].GetFishModel(fishWeight);
        clone.GetComponent<FFish>().enabled = false;
        clone.GetComponent<FFishRagDoll>().enabled = false;
        clone.GetComponent<Rigidbody>().isKinematic = true;
        clone.GetComponent<RootMotion.FinalIK.CCDIK>().enabled = false;
        clone.transform.localScale = Vector3.one * 0.2f;
        var name = GameManager.Instance.gameFish[(int)fishSpecies].GetFishName();

        GameManager.Instance.ShowItemViewer(clone, canvasTransform, name, null);
    }

    public void AddToTrophy()
    {
        // The row goes away only when the trophy call reports success.
        if (GameManager.Instance._playerData.AddFishToTrophy(fishSpecies, fishWeight))
        {
            DestroyFishItem();
        }
    }

    public void ValidateAddsOptions()
    {
        var index = GameManager.Instance._playerData.CheckTrophyAndGetIndex(fishSpecies, fishWeight);
        // Only -2 disables the button and its Hover; any other index enables the button.
        if (index == -2)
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
        int i = indexOfList;
        // Shows a one-based number and alternates sprites: index 0 shows 1 on backgrounds[0], and
        // index 1 shows 2 on backgrounds[1].
        numberText.text = (1 + i).ToString();
        if (i % 2 == 0)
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
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[aquariumIndex].fish.Count; i++)
        {
            // Nothing plays once uid is gone from the save data.
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[aquariumIndex].fish[i].uid == uid)
            {
                GetComponent<Animator>().SetTrigger("Destroy");
            }
        }
    }

    public void DestroyEvent()
    {
        playerResidence.DestroyFishFromCurrentAquarium(uid);
    }
}
