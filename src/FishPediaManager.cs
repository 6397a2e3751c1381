// The fish encyclopedia page: a search field, and the content panel of the species picked in the list.
using UnityEngine;
using UnityEngine.UI;

public class FishPediaManager : MonoBehaviour
{
    public InputField searchText;
    public GameObject fishContentPrefab;
    public Transform fishContentContainer;
    private FishpediaContentItem currentFishContent;

    /// <summary>
    /// Replaces the shown content with a new panel holding the species' name and 3D model.
    /// </summary>
    public void ShowFishContent(string fishName, GameManager.FishSpecies fishSpecies)
    {
        if (currentFishContent)
        {
            Destroy(currentFishContent.gameObject);
        }
        currentFishContent = Instantiate(fishContentPrefab, fishContentContainer).GetComponent<FishpediaContentItem>();
        currentFishContent.fishNameText.text = fishName;
        currentFishContent.Show3D(fishSpecies);
    }
}
