/*
 * Copies a fish's name and an icon into a list entry when Initialize is called, then shows them on
 * its text and image in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaitFishListItem : MonoBehaviour
{
    [SerializeField] private Text FishNameText;
    [SerializeField] private Image FishIconImage;
    public string fishName;
    public Sprite fishIcon;

    public void Initialize(GameManager.GameFish fish)
    {
        fishName = fish.GetFishName();
        fishIcon = fish.GetFishIcon(10);
    }

    /// <summary>
    /// Initialize must run before Start, for example right after instantiation, or empty values are
    /// shown.
    /// </summary>
    void Start()
    {
        FishNameText.text = fishName;
        FishIconImage.sprite = fishIcon;
    }

    void Update()
    {
        
    }
}
