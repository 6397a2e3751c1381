/*
 * Sets a row of star images from a fish's weight relative to its species' maximum weight. The
 * ratio times five, rounded, gives how many stars are filled. A ratio above 0.9 switches the
 * filled stars to the gold sprite, shows their parent image and sets the Animator's isGlow flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishNetStars : MonoBehaviour
{
    public Sprite normalStarSprite;
    public Sprite filledStarSprite;
    public Sprite goldStarSprite;
    public Image[] starsImage;
    /// <summary>
    /// Once set to true, this stays true for every later call on this component.
    /// </summary>
    private bool isGoldStars = false;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetStarsByFishWeight(GameManager.FishSpecies fishSpecies,float weight)
    {
        
        float weightPercentage = weight / GameManager.Instance.gameFish[(int)fishSpecies].maxWeight;
        // For example, weight 4 of a maximum of 10 gives a ratio of 0.4, which times 5 is 2, so
        // two stars fill. Weight 9.5 gives 0.95, which rounds to 5 stars and turns them gold.
        int numberOfFilledStar = Mathf.RoundToInt(weightPercentage * 5f);
        if(weightPercentage > 0.9f)
        {
            isGoldStars = true;
            GetComponent<Animator>().SetBool("isGlow", true);
        }
        for (int i = 0; i < starsImage.Length; i++)
        {
            if (i < numberOfFilledStar)
            {
                
                if (isGoldStars){
                    starsImage[i].sprite = goldStarSprite;
                    starsImage[i].transform.parent.GetComponent<Image>().enabled = true;
                }
                else {
                    starsImage[i].sprite = filledStarSprite;
                }
                
                
            }
            else
            {
                starsImage[i].sprite = normalStarSprite;                    
            }
        }
    }
}
