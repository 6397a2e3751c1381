/*
 * Drives the free-fishing map selection screen: picking a location shows its image, name and
 * description, decides from player level, licence ownership and the location's enabled flag
 * whether the map can be played, and sets the fishing and multiplayer buttons to match. The chosen
 * index is kept in a shared IntVariable, so reopening the screen restores it. The weather and
 * time-of-day dropdowns are rebuilt from localized text and read back into two scriptable
 * variables before a scene loads. When a licence is still needed, the same fishing button buys it
 * through LoadMap instead of loading, and a successful purchase reruns ShowMapSelection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Steamworks;
using Obvious.Soap;


public class FreeFishing : MonoBehaviour
{
	/// <summary>
	/// Raised by OnMultiplayerClick with no arguments; if nothing has subscribed, the click does
	/// nothing.
	/// </summary>
	static public event System.Action OnGoToMultiplayer; 

    [SerializeField] public GameObject levelLockedGameObject;
    [SerializeField] public Text levelLockedText;
    [SerializeField] Image isNewImage;
    [SerializeField] Image isCommingSoonImage;

    [SerializeField] public GameObject licenceLockedGameObject;
    [SerializeField] public Text licenceLockedText; 

    /// <summary>
    /// Set by ShowMapSelection when the shown map is licence-locked, and read by LoadMap to choose
    /// buying over loading; it reflects only the last map shown.
    /// </summary>
    bool isBuyLicenceReq = false;
    
    [SerializeField] public Transform canvasTransform;

    [SerializeField] public Text mapNameText;
    [SerializeField] public Image screenImage;
    [SerializeField] public Text mapDescriptionText;

    [SerializeField] public Button goFishingBtn;
	[SerializeField] public Button goMultiplayerBtn;

	[SerializeField] public Hover[] locationSelectionIcons;

	/// <summary>
	/// Index into GameManager.Instance.gameLocations of the shown map; it is compared directly with
	/// int literals, and OnEnable treats -1 as no selection.
	/// </summary>
	[SerializeField] public IntVariable currentMapSelectionIndex;

    [SerializeField] public Transform weatherSettingsContent;

    [SerializeField] public Dropdown TimeOfDayDropDown;
    [SerializeField] public Dropdown WeatherDropDown;

	[SerializeField] ScriptableEnumWeatherType weather;
	[SerializeField] _Data.Variabales.DayWeather.ScriptableTimeDayVariable dayTime;

	[SerializeField] public GameObject tutorialMapSelectIcon;

	/// <summary>
	/// Start runs after the first OnEnable, so on first activation the screen settles on map 0
	/// whatever OnEnable showed.
	/// </summary>
	void Start()
    {
		ShowMapSelection(0);
	}

	private void OnEnable()
	{
		SetupDropdownWeatherAndTimeDay();

		// With -1 stored, only the dropdowns are rebuilt and no map is shown here.
		if (currentMapSelectionIndex == -1) return;

		if (SaveDataManager.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic)
		{
			// In Realistic mode map 7 is not kept: the selection falls back to 0, which
			// ShowMapSelection writes to the variable, so the call below shows map 0 again.
			if(currentMapSelectionIndex == 7)
			{
				ShowMapSelection(0);
			}
			tutorialMapSelectIcon.SetActive(false);
		}
		else
		{
			tutorialMapSelectIcon.SetActive(true);
		}
		ShowMapSelection(currentMapSelectionIndex);
	}

	void SetSelectIcon(int indexMap)
	{
		// Marks only the icon at indexMap as selected and clears the rest, e.g. indexMap 2 with
		// five icons selects icon 2 alone.
		for (int i = 0; i < locationSelectionIcons.Length; i++)
		{
			if(i == indexMap)
			{
				locationSelectionIcons[indexMap].isSelected = true;
			}
			else
			{
				locationSelectionIcons[i].isSelected = false;
			}
			
		}
	}

	public void ShowMapSelection(int indexMap)
	{
		SetSelectIcon(indexMap);

		// Both lock overlays and the screenshot start hidden; the branches below re-enable only
		// the overlay that applies, and the screenshot returns once the new location is filled in.
		levelLockedGameObject.SetActive(false);
        licenceLockedGameObject.SetActive(false);

        screenImage.gameObject.SetActive(false);

		Sprite texture = GameManager.Instance.gameLocations[indexMap].GetScreenMapImage(0);

        screenImage.sprite = texture;
        mapNameText.text = GameManager.Instance.gameLocations[indexMap].name.ToUpper();
        mapDescriptionText.text = GameManager.Instance.gameLocations[indexMap].GetDescriptionLocationWithFish();

        bool isunLocked = false;
        isBuyLicenceReq = false;

        if (GameManager.Instance.gameLocations[indexMap].isNew)
		{
            isNewImage.enabled = true;
        }
		else
		{
            isNewImage.enabled = false;
        }

        if (GameManager.Instance.gameLocations[indexMap].isCommingSoon)
        {
            isCommingSoonImage.enabled = true;
        }
        else
        {
            isCommingSoonImage.enabled = false;
        }

        // The label is reset each time, since a previously shown licence-locked map may have
        // changed it to BUY_LICENCE.
        goFishingBtn.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("GO_FISHING");

        // Maps 7, 8 and 9 hide the weather and time-of-day settings; the same three also hide the
        // multiplayer button below.
        if (indexMap == 7 || indexMap == 8 || indexMap == 9)
		{

			weatherSettingsContent.gameObject.SetActive(false);
        }
		else
		{
			weatherSettingsContent.gameObject.SetActive(true);
		}
        
        //  if its not dev mode allowed...
        if (!GameManager.Instance.isDevModeAllowed)
        {
            // The checks run in a fixed order, so a map that is both above the player's level and
            // unlicensed shows only the level overlay. Example: level 5 against levelrequired 12
            // shows the MAP_LEVEL_REQUIRED text with {LEVEL} replaced by 12.
            if (SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel < GameManager.Instance.gameLocations[indexMap].levelrequired)
            {
                isunLocked = false;
                levelLockedGameObject.SetActive(true);
                
                var levellockedtext = LanguageManager.Instance.GetText("MAP_LEVEL_REQUIRED").Replace("{LEVEL}", GameManager.Instance.gameLocations[indexMap].levelrequired.ToString());
                levelLockedText.text = levellockedtext;

            }
            else if (!GameManager.Instance._playerData.CheckLicences(indexMap) && GameManager.Instance.gameLocations[indexMap].licensePrize > 0)
            {
                // A paid licence not yet owned keeps the map locked but sets isBuyLicenceReq, so
                // the fishing button stays clickable and reads BUY_LICENCE; a licensePrize of 0
                // skips this branch.
                isunLocked = false;
                licenceLockedGameObject.SetActive(true);
                string text = LanguageManager.Instance.GetText("MAP_LICENCE_COST").Replace("{COST}", GameManager.Instance.gameLocations[indexMap].licensePrize.ToString());
                licenceLockedText.text = text;
                isBuyLicenceReq = true;

                goFishingBtn.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("BUY_LICENCE");
            }
            else if (!GameManager.Instance.gameLocations[indexMap].isEnabled)
            {
                // A disabled location stays locked with an empty level text; its overlay was
                // already hidden above, so no lock message appears.
                isunLocked = false;
                levelLockedText.text = "";
            }
            else
            {
                isunLocked = true;
                levelLockedGameObject.SetActive(false);
            }
        }
        //  if its dev allowed...
        else if (GameManager.Instance.isDevModeAllowed)
        {
            // Dev mode skips the level, licence and enabled checks.
            isunLocked = true;
            levelLockedGameObject.SetActive(false);
        }

        // The fishing button works either to play an unlocked map or to buy a missing licence;
        // otherwise it is disabled.
        if (!isunLocked && !isBuyLicenceReq)
        {
            goFishingBtn.interactable = false;
        }
        else
        {
            goFishingBtn.interactable = true;
        }



		if (indexMap == 7 || indexMap == 8 || indexMap == 9)
		{
			goMultiplayerBtn.gameObject.SetActive(false);
		}
		else
		{
			goMultiplayerBtn.gameObject.SetActive(true);
		}

		if(goMultiplayerBtn.gameObject.activeInHierarchy)
		{
			// Multiplayer needs the map itself unlocked, so a licence-locked map disables it even
			// though fishing stays clickable; the hover highlight is cleared each time the map
			// changes.
			goMultiplayerBtn.interactable = isunLocked & !isBuyLicenceReq;
			var hover = goMultiplayerBtn.GetComponent<Hover>();
			if(hover != null)
			{
				hover.isSelected = false;
				hover.UnSelect();
			}	
		}
		

		// The index is stored before the dropdowns are rebuilt, since
		// SetupDropdownWeatherAndTimeDay reads it to skip map 8.
		currentMapSelectionIndex.Value = indexMap;
        screenImage.gameObject.SetActive(true);  

		SetupDropdownWeatherAndTimeDay();

	}
    private void SetupDropdownWeatherAndTimeDay()
    {
        // For map 8 the dropdowns keep whatever options and values they already had.
        if (currentMapSelectionIndex == 8)
            return;

        TimeOfDayDropDown.ClearOptions();
        WeatherDropDown.ClearOptions();

        var dataWeatherTxt = new List<string>();
        var dataTimeDayTxt = new List<string>();

        // The option order must match the ids of the weather variable and the TimeOfDay enum,
        // because OnChangeTimeDayAndWeather passes dropdown positions straight through as those
        // values: six weather entries, four times of day.
        dataWeatherTxt.Add(LanguageManager.Instance.GetText("WEATHER_CLEAR"));
        dataWeatherTxt.Add(LanguageManager.Instance.GetText("WEATHER_CLOUDY"));
        dataWeatherTxt.Add(LanguageManager.Instance.GetText("WEATHER_OVERCAST"));
        dataWeatherTxt.Add(LanguageManager.Instance.GetText("WEATHER_LIGHTRAIN"));
        dataWeatherTxt.Add(LanguageManager.Instance.GetText("WEATHER_MEDIUMRAIN"));
        dataWeatherTxt.Add(LanguageManager.Instance.GetText("WEATHER_STORM"));

        dataTimeDayTxt.Add(LanguageManager.Instance.GetText("TIMEOFDAY_MORNING"));
        dataTimeDayTxt.Add(LanguageManager.Instance.GetText("TIMEOFDAY_NOON"));
        dataTimeDayTxt.Add(LanguageManager.Instance.GetText("TIMEOFDAY_EVENING"));
        dataTimeDayTxt.Add(LanguageManager.Instance.GetText("TIMEOFDAY_NIGHT"));

        WeatherDropDown.AddOptions(dataWeatherTxt);
        TimeOfDayDropDown.AddOptions(dataTimeDayTxt);

        // Selects the options matching the current weather id and the time of day derived from the
        // stored hour, so reopening the screen shows the saved choice.
        WeatherDropDown.value = weather.GetWeatherId();
        TimeOfDayDropDown.value = (int)dayTime.GetTimeOfDayFromHour();
    }

    public void OnChangeTimeDayAndWeather()
    {
        // LoadMap calls this first, so the loaded scene sees the player's dropdown choice.
        weather.SetWeather(WeatherDropDown.value);
        dayTime.SetDayTime((TimeOfDay)TimeOfDayDropDown.value);
    }


	public void OnMultiplayerClick()
	{
		OnGoToMultiplayer?.Invoke();
	}
    public void LoadMap()
    {
        OnChangeTimeDayAndWeather();

        if (!isBuyLicenceReq)
        {
            bool isAchUnlocked = false;
            // Loading map 4 outside sandbox grants its Steam achievement once: it is set only when
            // the read succeeds and reports it locked, and stats are stored only when setting
            // succeeds.
            if (currentMapSelectionIndex == 4 && !SaveDataManager.Instance.IsCurrentlySandbox())
            {
                if (SteamUserStats.GetAchievement("LETNISKO_UNLOCK_ACHIEVEMENT", out isAchUnlocked))
                {
                    if (!isAchUnlocked)
                    {
                        if (SteamUserStats.SetAchievement("LETNISKO_UNLOCK_ACHIEVEMENT"))
                        {
                            SteamUserStats.StoreStats();
                        }
                    }

                }
            }



            // The scene type is set before the load, and the scene name comes from the selected
            // location entry.
            GameManager.Instance.currentSceneLoadedType = GameManager.SceneLoadedType.FreeFishing;
            GameManager.Instance.LoadScene(GameManager.Instance.gameLocations[currentMapSelectionIndex].sceneName, false);
        }
        else
        {
            // On a successful purchase, redrawing the same map reruns the lock checks, which
            // clears isBuyLicenceReq and, if the level allows, enables play.
            if (GameManager.Instance._playerData.BuyLicence(currentMapSelectionIndex))
            {
                //  Update Map Selection UI...
                ShowMapSelection(currentMapSelectionIndex);
            }
            else
            {
                // A failed purchase shows the not-enough-cash message under the MainGameScene
                // object.
                GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BUY_LICENCE_CASH_NOT_ENOUGH"), FindObjectOfType<MainGameScene>().transform, true, true);
            }
        }
    }
    /// <summary>
    /// Treats indexMap as a build index for Unity's SceneManager, not an entry in gameLocations,
    /// and skips both the dropdown values and GameManager.LoadScene.
    /// </summary>
    public void LoadMapByIndex(int indexMap)
    {
        GameManager.Instance.currentSceneLoadedType = GameManager.SceneLoadedType.FreeFishing;
        UnityEngine.SceneManagement.SceneManager.LoadScene(indexMap);
    }
}
