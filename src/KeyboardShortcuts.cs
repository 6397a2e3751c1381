/*
 * Shows the keyboard shortcut image for the current language: "Polish" uses sprite 0, and English
 * or any other language uses sprite 1, so the array needs at least two entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyboardShortcuts : MonoBehaviour
{
    public Image keyboardImage;
    public Sprite[] keyboardSpriteByLanguageID;

    void Start()
    {
        switch (LanguageManager.Instance.currentLanguage)
        {
            case "Polish":
                keyboardImage.sprite = keyboardSpriteByLanguageID[0];
                return;

            case "English":
                keyboardImage.sprite = keyboardSpriteByLanguageID[1];
                return;

            default:
                keyboardImage.sprite = keyboardSpriteByLanguageID[1];
                return;
        }
    }

    void Update()
    {

    }
}
