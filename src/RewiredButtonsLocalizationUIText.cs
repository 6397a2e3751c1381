/*
 * Sets the Text on the same GameObject to the translation of key, or to a key error message when
 * there is none, but only when RefreshText is called; it does not follow language changes on its
 * own.
 */
using UnityEngine.UI;
using UnityEngine;

public class RewiredButtonsLocalizationUIText : MonoBehaviour
{
    public string key;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void RefreshText()
    {
        if (LanguageManager.Instance != null)
        {
            Text textComp = GetComponent<Text>();
            if (textComp)
            {
                // GetText returns an empty string for an untranslated key, which selects the error
                // text.
                if (string.IsNullOrEmpty(LanguageManager.Instance.GetText(key)))
                {
                    textComp.text = "Key error: " + key;
                }
                else
                {
                    textComp.text = LanguageManager.Instance.GetText(key);
                }
            }
        }
    }
}
