/*
 * Keeps one persistent instance that owns the active I2 Localization language and looks up
 * translated strings for other components. On Start it caches the available language names and the
 * current one, and, when no manual-choice key exists in PlayerPrefs, maps the operating system
 * language to a position in that cached list through SetLanguage. GetText searches every
 * localization category for a key, and GetMonthName builds month names on top of it. Other
 * components poll currentLanguage, so it must change together with
 * LocalizationManager.CurrentLanguage, which SetLanguage does.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    public List<string> languagesList;

    public string currentLanguage;

    private static LanguageManager instance;

    /// <summary>
    /// Null until an Awake has run, so callers check it before use.
    /// </summary>
    public static LanguageManager Instance { get => instance; }

    /// <summary>
    /// The first instance survives scene loads; any later copy destroys its whole GameObject and
    /// returns, so only one copy stays alive at a time.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        languagesList = new List<string>();

        languagesList = LocalizationManager.GetAllLanguages(true);

        // Cached before the automatic pick so currentLanguage is filled even when the PlayerPrefs
        // key exists and the switch below is skipped.
        currentLanguage = LocalizationManager.CurrentLanguage;

        // Only the presence of the key is checked, not its value. The numbers are positions in
        // languagesList, so the mapping holds only while the languages keep that order; a German
        // system calls SetLanguage(4) and gets whatever name sits fifth in the list. Any unlisted
        // system language falls back to index 1, the same as English.
        if (PlayerPrefs.HasKey("IsSetLanguageManual") == false)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Polish:
                    SetLanguage(0);
                    break;
                case SystemLanguage.English:
                    SetLanguage(1);
                    break;
                case SystemLanguage.Ukrainian:
                    SetLanguage(2);
                    break;
                case SystemLanguage.Russian:
                    SetLanguage(3);
                    break;
                case SystemLanguage.German:
                    SetLanguage(4);
                    break;
                case SystemLanguage.French:
                    SetLanguage(5);
                    break;
                case SystemLanguage.Italian:
                    SetLanguage(6);
                    break;
                case SystemLanguage.Portuguese:
                    SetLanguage(7);
                    break;
                case SystemLanguage.Spanish:
                    SetLanguage(8);
                    break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    SetLanguage(9);
                    break;
                case SystemLanguage.Japanese:
                    SetLanguage(10);
                    break;
                case SystemLanguage.Turkish:
                    SetLanguage(11);
                    break;
                case SystemLanguage.Dutch:
                    SetLanguage(12);
                    break;
                case SystemLanguage.Korean:
                    SetLanguage(13);
                    break;
                default:
                    SetLanguage(1);
                    break;
            }
        }
    }

    /// <summary>
    /// The index must lie inside languagesList, otherwise the list indexer throws
    /// ArgumentOutOfRangeException before anything changes. Both the I2 setting and the cached name
    /// are written, keeping them in step for components that compare currentLanguage.
    /// </summary>
    public void SetLanguage(int languageIndex)
    {
        LocalizationManager.CurrentLanguage = languagesList[languageIndex];
        currentLanguage = languagesList[languageIndex];
        Debug.Log("Set language: " + currentLanguage);
    }

    /// <summary>
    /// Tries the key in each category in the order GetCategories returns them: the category named
    /// Default takes the bare key, every other takes Category/key. For key MAY and categories
    /// Default and Menu it asks for MAY, then Menu/MAY, and returns the first non-empty result.
    /// Returns an empty string when no category translates the key, which callers treat as a
    /// missing key.
    /// </summary>
    public string GetText(string key)
    {
        List<string> categories = new List<string>();

        categories = LocalizationManager.GetCategories();

        for (int i = 0; i < categories.Count; i++)
        {
            string text = "";
            if (categories[i] == "Default")
            {
                text = LocalizationManager.GetTranslation(key);
            }
            else
            {
                text = LocalizationManager.GetTranslation(categories[i] + "/" + key);
            }

            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
        }

        return "";
    }

    /// <summary>
    /// Months are 1-based, so 1 gives the JANUARY translation. Any other number, such as 0 or 13,
    /// comes back as its digits, for example "13"; a month whose key has no translation comes back
    /// empty.
    /// </summary>
    public string GetMonthName(int nr)
    {
        switch (nr)
        {
            case 1:
                return GetText("JANUARY");

            case 2:
                return GetText("FEBRUARY");

            case 3:
                return GetText("MARCH");

            case 4:
                return GetText("APRIL");

            case 5:
                return GetText("MAY");

            case 6:
                return GetText("JUNE");

            case 7:
                return GetText("JULY");

            case 8:
                return GetText("AUGUST");

            case 9:
                return GetText("SEPTEMBER");

            case 10:
                return GetText("OCTOBER");

            case 11:
                return GetText("NOVEMBER");

            case 12:
                return GetText("DECEMBER");

            default:
                return nr.ToString();
        }
    }
}
