/*
 * Shows the translation of key in the Text on the same GameObject, with each configured tag
 * swapped for its replacement and the result optionally upper-cased. OnEnable and Start both write
 * the text, and FixedUpdate compares LanguageManager's currentLanguage with the name cached by
 * Translate, translating again when they differ so the label follows language changes. SetKey
 * swaps the key and rewrites the text at once. Nothing is written while LanguageManager.Instance
 * is null.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Text))]
public class LocalizationUIText : MonoBehaviour
{
    public string key;
    public bool isUpper;

    [System.Serializable]
    public class TextFormatingTags
    {
        public string tag = "_X_"; 
        public string replacetext = "<color=RED>X</color>"; 
    }
    
    public TextFormatingTags[] textFormatingTags;

    Text textComp;
  
    void Start()
    {
        if (LanguageManager.Instance != null)
        {
            textComp = GetComponent<Text>();
            if (textComp)
            {
                if (string.IsNullOrEmpty(LanguageManager.Instance.GetText(key)))
                {
                    textComp.text = "Key error: " + key;
                }
                else
                {
                    // Upper-casing runs after the tags are replaced, so the replacement markup is
                    // upper-cased too: the default replacement becomes <COLOR=RED>X</COLOR>.
                    if (isUpper)
                    {
                        textComp.text = CheckAndUseFormatingText(LanguageManager.Instance.GetText(key)).ToUpper();
                    }
                    else
                    {
                        textComp.text = CheckAndUseFormatingText(LanguageManager.Instance.GetText(key));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each pair runs on the result of the previous one, in array order, so a later tag can match
    /// text that an earlier replacement inserted. With the default pair, "Catch _X_" becomes "Catch
    /// &lt;color=RED&gt;X&lt;/color&gt;". String.Replace throws on an empty tag.
    /// </summary>
    private string CheckAndUseFormatingText(string orgText)
    {
        if(textFormatingTags.Length == 0)
        {
            return orgText;
        }

        for (int i = 0; i < textFormatingTags.Length; i++)
        {
            string findedTag = textFormatingTags[i].tag;
            orgText = orgText.Replace(findedTag, textFormatingTags[i].replacetext);
        }

        return orgText;
    }

    /// <summary>
    /// Language name in effect at the last Translate, which FixedUpdate compares against; Start
    /// does not update it.
    /// </summary>
    string tempLanguage = "";

    private void OnEnable()
    {
        Translate();
    }

    void Translate()
    {
        if (LanguageManager.Instance != null)
        {
            tempLanguage = LanguageManager.Instance.currentLanguage;

            Text textComp = GetComponent<Text>();
            if (textComp)
            {
                if (string.IsNullOrEmpty(LanguageManager.Instance.GetText(key)))
                {
                    textComp.text = "Key error: " + key;
                }
                else
                {
                    if (isUpper)
                    {
                        textComp.text = CheckAndUseFormatingText(LanguageManager.Instance.GetText(key)).ToUpper();
                    }
                    else
                    {
                        textComp.text = CheckAndUseFormatingText(LanguageManager.Instance.GetText(key));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike Translate, a key with no translation leaves the Text empty rather than showing the
    /// key error message.
    /// </summary>
    public void SetKey(string key)
    {
        if (LanguageManager.Instance == null)
            return;

        this.key = key;
        if (isUpper)
        {
            GetComponent<Text>().text = CheckAndUseFormatingText(LanguageManager.Instance.GetText(key)).ToUpper();
        }
        else
        {
            GetComponent<Text>().text = CheckAndUseFormatingText(LanguageManager.Instance.GetText(key));
        }
    }

    /// <summary>
    /// Polls at the fixed timestep, so a language change is picked up within one physics step while
    /// the component is enabled; while it is disabled, OnEnable catches up instead.
    /// </summary>
    private void FixedUpdate()
    {
        if (LanguageManager.Instance == null)
            return;

        if (tempLanguage != LanguageManager.Instance.currentLanguage)
        {
            Translate();
        }
    }
}
