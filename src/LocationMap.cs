/*
 * Runs the location map screen: on Start it reads the player transform and the current scene id,
 * fills the weather and time-of-day dropdowns, turns on that scene's map content and decides
 * whether its markers stay visible from game mode, rod use, the player's parent and boat
 * occupancy. Each Update moves a cursor over the map by converting the player's world position
 * with the per-location calibration in LocationMapData, and the map button closes the screen
 * through CloseMapByFade, which unloads the additive scene. Teleporting takes two steps:
 * GoToSpawnerButton stores the spawner index and opens a confirmation box, and Spawn later uses
 * that index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static FishingDatabase;

using _Data.Variabales.DayWeather;
using MapData = LocationMap.LocationMapData;

public class LocationMap : MonoBehaviour
{
    public Fading MapFading;
    public RectTransform playerCursorPosition;
    /// <summary>
    /// Indexed by scene id, so it needs an entry for every id that can open the map; the same id
    /// also indexes GameManager's gameLocations.
    /// </summary>
    public LocationMapData[] mapData;


    private Transform playerPosition;


    public OrbitCameraByPlayer orbitCamera;

    public Dropdown TimeOfDayDropDown;
    public Dropdown WeatherDropDown;

    public Text mapNameText;
    public Text timeAndWeatherLabelText;
    /// <summary>
    /// Set by GoToSpawnerButton and read by Spawn; it stays 0 until a spawner button is pressed.
    /// </summary>
    private int spawnerIndex;

    /// <summary>
    /// In simulation mode SymulateFollowMap overwrites this with symulateSceneId, and Spawn and
    /// CloseMapByFade then use that value too.
    /// </summary>
    private int sceneID;

    public Camera mCamera;

    [SerializeField] private ScriptableTimeDayVariable timeDay;
    [SerializeField] private ScriptableEnumWeatherType weather;

    public bool isSymulation = false;
    public Transform symulatePlayer;
    public int symulateSceneId = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Without the handler the whole setup is skipped and playerPosition stays null, which
        // makes FollowMap do nothing.
        if (FScriptsHandler.Instance == null)
            return;

        playerPosition = FScriptsHandler.Instance.m_PlayerMain.transform;
        sceneID = FScriptsHandler.Instance.m_SceneSettings.sceneID;
        
        SetupDropdownWeatherAndTimeDay();

        mapNameText.text = GameManager.Instance.gameLocations[sceneID].name.ToUpper();

        mCamera.transform.position = playerPosition.position;
        mCamera.transform.localEulerAngles = playerPosition.localEulerAngles;

        // Markers start active here; the checks below only ever hide them, except the rod branch,
        // which re-shows them if they are inactive.
        mapData[sceneID].MapMarkersContent.SetActive(true);
        mapData[sceneID].MapContent.SetActive(true);

        // Scene ids 7, 8 and 9 get no time or weather controls.
        if (sceneID == 7 || sceneID == 8 || sceneID == 9)
        {
            TimeOfDayDropDown.gameObject.SetActive(false);
            WeatherDropDown.gameObject.SetActive(false);

            timeAndWeatherLabelText.enabled = false;
        }

        // Realistic mode hides markers and the time and weather controls together.
        if (SaveDataManager.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic)
        {
            //markery
            if (mapData[sceneID].MapMarkersContent.activeSelf)
                mapData[sceneID].MapMarkersContent.SetActive(false);

            TimeOfDayDropDown.gameObject.SetActive(false);
            WeatherDropDown.gameObject.SetActive(false);

            timeAndWeatherLabelText.enabled = false;
        }
        else if (FScriptsHandler.Instance.m_PlayerMain.currentRod != null)
        {
            bool isHoldFishingRodInHand = false;

            if (FScriptsHandler.Instance.m_PlayerMain.currentRod.CheckIsInUse())
            {
                isHoldFishingRodInHand = true;
            }

            if (isHoldFishingRodInHand && mapData[sceneID].MapMarkersContent.activeSelf)
            {
                mapData[sceneID].MapMarkersContent.SetActive(false);
            }
            else if (!mapData[sceneID].MapMarkersContent.activeSelf)
            {
                mapData[sceneID].MapMarkersContent.SetActive(true);
            }
        }
        else if (FScriptsHandler.Instance.m_PlayerMain.transform.parent.name != "_GAMEPLAY_V2" &&
                 mapData[sceneID].MapMarkersContent.activeSelf)
        {
            mapData[sceneID].MapMarkersContent.SetActive(false);
        }

        // Unity expects a single active AudioListener, so the map camera's listener is turned off
        // when another one exists.
        if (FindObjectsOfType<AudioListener>().Length > 1)
        {
            mCamera.GetComponent<AudioListener>().enabled = false;
        }

        // Sitting in a boat hides the markers regardless of the earlier branches.
        if (FindObjectOfType<Boat>() && FindObjectOfType<Boat>().currentPlayerCharacter != null)
        {
            if (mapData[sceneID].MapMarkersContent.activeSelf)
                mapData[sceneID].MapMarkersContent.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isSymulation)
        {
            FollowMap();
        }
        else
        {
            SymulateFollowMap();
        }

        // The map button is ignored while any message box is open, so a confirmation dialog is not
        // left behind by closing the map.
        if (GameManager.Instance.player.GetButtonDown("mapScene"))
        {
            if (GameManager.Instance.messageBoxStack.Count == 0)
            {
                StartCoroutine(CloseMapByFade());
            }
        }

    }
    
    /// <summary>
    /// Same mapping as FollowMap, but for a scene object named SymulatePlayerMap, looked up once;
    /// if no such object exists, Find returns null and reading its transform throws.
    /// </summary>
    private void SymulateFollowMap()
    {
        sceneID = symulateSceneId;
        MapData curMapData = mapData[sceneID];
        
        if (symulatePlayer == null)
        {
            symulatePlayer = GameObject.Find("SymulatePlayerMap").transform;
        }
        
        Vector3 cursorIconPos = new Vector3(
            (symulatePlayer.position.x - curMapData.controllPoint.x) * curMapData.mapMeterFactor.x,
            (symulatePlayer.position.z - curMapData.controllPoint.z) * curMapData.mapMeterFactor.y,
            (symulatePlayer.position.z - curMapData.controllPoint.z) * curMapData.mapMeterFactor.y);

        Vector3 rotatedCursorPos = Quaternion.AngleAxis(curMapData.mapAngle, Vector3.up) * cursorIconPos;
        playerCursorPosition.anchoredPosition = new Vector3(-rotatedCursorPos.x, -rotatedCursorPos.z, 0);
        playerCursorPosition.localEulerAngles = new Vector3(0, 0,
            curMapData.cursorPlayerAngle - symulatePlayer.localEulerAngles.y);
    }

    /// <summary>
    /// The offset from controllPoint is scaled per axis (world X by mapMeterFactor.x, world Z by
    /// mapMeterFactor.y), rotated about world up by mapAngle, then X and Z become the negated
    /// anchored position; the middle component is unused. Example: player x 110 z 50, control point
    /// x 100 z 40, factors (2, 3): offsets give (20, 30, 30); at angle 0 the anchor is (-20, -30),
    /// at angle 90 the rotation gives (30, 30, -20) and the anchor is (-30, 20). A zero factor pins
    /// the cursor to the origin on that axis.
    /// </summary>
    private void FollowMap()
    {
        if (playerPosition == null)
            return;

        Vector3 cursorIconPos = new Vector3(
            (playerPosition.position.x - mapData[sceneID].controllPoint.x) * mapData[sceneID].mapMeterFactor.x,
            (playerPosition.position.z - mapData[sceneID].controllPoint.z) * mapData[sceneID].mapMeterFactor.y,
            (playerPosition.position.z - mapData[sceneID].controllPoint.z) * mapData[sceneID].mapMeterFactor.y);

        Vector3 rotatedCursorPos = Quaternion.AngleAxis(mapData[sceneID].mapAngle, Vector3.up) * cursorIconPos;
        playerCursorPosition.anchoredPosition = new Vector3(-rotatedCursorPos.x, -rotatedCursorPos.z, 0);
        // Cursor rotation is the fixed offset minus the player's yaw, e.g. 90 minus 30 gives 60
        // degrees.
        playerCursorPosition.localEulerAngles = new Vector3(0, 0,
            mapData[sceneID].cursorPlayerAngle - playerPosition.localEulerAngles.y);
    }

    /// <summary>
    /// When the rod, line or handler is missing, the null-conditional chain yields 0, which counts
    /// as no line out, so the teleport is allowed.
    /// </summary>
    public void GoToSpawnerButton(int index)
    {
        FRod rod = FScriptsHandler.Instance.m_PlayerMain.currentRod;
        if ((rod?.fishingLine?.currentLineHandler?.PhisicsLineOut ?? 0f) > 0)
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("ROD_BLOCK_DURING_TELEPORT"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
        }
        else
        {
            spawnerIndex = index;
            GameManager.Instance.CreateMessageBox("DO_YOU_WANT_TO_SPAWN", gameObject.GetComponent<Canvas>().transform, (int)MessageBoxType.YouWantSwitchSpawnPoint, 0);
        }
    }

    /// <summary>
    /// Uses the index stored by GoToSpawnerButton, so it depends on that call having run first for
    /// the intended spawner.
    /// </summary>
    public void Spawn()
    {
        Debug.Log("spawn");

        FScriptsHandler.Instance.m_PlayerMain.SpawnPlayer(mapData[sceneID].Spawners[spawnerIndex]);

        if (TutorialManager.Instance)
        {
            // The tutorial lesson check runs only when the tutorial is not already updating and
            // the current lesson is Spawners_2.
            if (!TutorialManager.Instance.tutUpdateBool && TutorialManager.Instance.acctualLessonIndex == (int)TutorialManager.LessonType.Spawners_2)
                TutorialManager.Instance.CheckLessonPopUp((int)TutorialManager.LessonType.Spawners_2);
        }

        StartCoroutine(CloseMapByFade());
    }

    /// <summary>
    /// Per-location calibration: controllPoint is the world point that maps to the cursor origin,
    /// mapMeterFactor scales world X and Z into map units, mapAngle turns the map about world up in
    /// degrees, and cursorPlayerAngle offsets the cursor icon's rotation.
    /// </summary>
    [System.Serializable]
    public class LocationMapData
    {
        public string mapName = "";
        public Vector3 controllPoint;
        public Vector2 mapMeterFactor = Vector2.zero;
        public float mapAngle;
        public float cursorPlayerAngle;

        public GameObject MapContent;
        public GameObject MapMarkersContent;
        public Transform[] Spawners;
    }

    /// <summary>
    /// The map images and cursor are hidden and the map camera is put back on the player before the
    /// wait; the wait uses real time, so it still ends when timeScale is 0, and then the additive
    /// scene is unloaded.
    /// </summary>
    IEnumerator CloseMapByFade()
    {
        MapFading.StartFade(Fading.fade_type.Down, 0.5f);

        foreach (var image in mapData[sceneID].MapContent.GetComponentsInChildren<Image>())
        {
            image.gameObject.SetActive(false);
        }

        playerCursorPosition.gameObject.SetActive(false);

        mCamera.transform.position = FScriptsHandler.Instance.m_PlayerMain.transform.position;
        mCamera.transform.localEulerAngles = FScriptsHandler.Instance.m_PlayerMain.transform.localEulerAngles;

        yield return new WaitForSecondsRealtime(0.1f);

        GameManager.Instance.UnloadAddectiveScene();
    }

    /// <summary>
    /// Options are cleared first so repeated setup does not stack entries. Option positions must
    /// match the ids they stand for: the weather index is the weather id, and the time-of-day index
    /// is the TimeOfDay value cast to int, which the two change handlers convert back.
    /// </summary>
    private void SetupDropdownWeatherAndTimeDay()
    {
        TimeOfDayDropDown.ClearOptions();
        WeatherDropDown.ClearOptions();


        List<string> weathersList = new();
        List<string> timeOfDayList = new();
        weathersList.Add(LanguageManager.Instance.GetText("WEATHER_CLEAR"));
        weathersList.Add(LanguageManager.Instance.GetText("WEATHER_CLOUDY"));
        weathersList.Add(LanguageManager.Instance.GetText("WEATHER_OVERCAST"));
        weathersList.Add(LanguageManager.Instance.GetText("WEATHER_LIGHTRAIN"));
        weathersList.Add(LanguageManager.Instance.GetText("WEATHER_MEDIUMRAIN"));
        weathersList.Add(LanguageManager.Instance.GetText("WEATHER_STORM"));

        timeOfDayList.Add(LanguageManager.Instance.GetText("TIMEOFDAY_MORNING"));
        timeOfDayList.Add(LanguageManager.Instance.GetText("TIMEOFDAY_NOON"));
        timeOfDayList.Add(LanguageManager.Instance.GetText("TIMEOFDAY_EVENING"));
        timeOfDayList.Add(LanguageManager.Instance.GetText("TIMEOFDAY_NIGHT"));

        WeatherDropDown.AddOptions(weathersList);
        TimeOfDayDropDown.AddOptions(timeOfDayList);

        WeatherDropDown.value = weather.GetWeatherId();
        TimeOfDayDropDown.value = (int)timeDay.GetTimeOfDayFromHour();
    }

    public void WeatherDropdownChange()
    {
        weather.SetWeather(WeatherDropDown.value);
    }

    public void TimeOfDayDropdownChange()
    {
        timeDay.SetDayTime((TimeOfDay)TimeOfDayDropDown.value);
    }
}
