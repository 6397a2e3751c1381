using UnityEngine;
using UnityEngine.UI;

public class FishPediaButtonItem : MonoBehaviour
{
    public Text fishNameText;
    private FishPediaManager fishPediaManager;
    public GameManager.FishSpecies fishSpecies;

    /// <summary>
    /// The manager is looked up on each click, not cached at start. The species goes along with the
    /// label text as displayed.
    /// </summary>
    public void ShowFishContentButton()
    {
        fishPediaManager = FindObjectOfType<FishPediaManager>();
        fishPediaManager.ShowFishContent(fishNameText.text, fishSpecies);
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
