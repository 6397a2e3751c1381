/*
 * Runs a multi-page settings menu. When a page is shown, its loader copies saved values from
 * SaveDataManager's SettingsData, the current player profile, PlayerPrefs, Screen and
 * QualitySettings into private pending fields and their labels, and the public Set handlers wired
 * to buttons and sliders then step those fields. Most handlers also show the Apply button and
 * raise one of five group flags (display, controls, graphics, post-processing, sounds) or the
 * language flag. ApplySettings writes only the groups whose flag is set, calls the matching
 * FScriptsHandler hooks, clears the flags and raises OnSettingApply. Every volume slider except
 * master writes SettingsData and its audio mixer at once, while the water detail handlers raise
 * static events straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using Debug = UnityEngine.Debug;
using UnityEngine.Audio;
using Rewired;

/// <summary>
/// For most settings three members work together: an enum field that only chooses the label text,
/// an int "current" index that the arrow handlers step and ApplySettings saves, and a public Text
/// that shows it. Loaders set the enum from the saved value and then copy it into the int.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Camera that renders the menu. Start moves it to the pose of the gameplay camera or
    /// Camera.main when a game or residence scene is loaded, so the menu renders from the same
    /// viewpoint.
    /// </summary>
    public Camera mCamera;
    /// <summary>
    /// Shown together with the mask image when Start finds FScriptsHandler.Instance or a Residence
    /// in the scene, and hidden otherwise.
    /// </summary>
    public PlayerHeader playerHeader;
    public Image mainContentMaskImage;

    /// <summary>
    /// Hidden in Start, when page 5 is shown and after ApplySettings. Most Set handlers show it, so
    /// it appears as soon as a pending change exists.
    /// </summary>
    public GameObject ApplyButton;

    /// <summary>
    /// Pages selected by ShowContent. Start opens index 1, indices 0 to 4 and 6 run a loader, and
    /// index 5 only hides the Apply button.
    /// </summary>
    public Transform[] SettingsContents;

    /// <summary>
    /// Needs at least two entries. FixedUpdate rewrites entries 0 and 1 on every physics step with
    /// the sensitivity and invert-axis wording for the active controller type.
    /// </summary>
    public Text[] controlsLabelText;

    //------------- Languages -------------
    private bool isLanguageChanged;
    /// <summary>
    /// Position of the shown language in LanguageManager.languagesList. SetLanguage wraps it, and
    /// ApplySettings passes it to LanguageManager.SetLanguage.
    /// </summary>
    private int currentLanguageIndex;
    public Text displayLanguageText;


    //------------- Display -------------

    // FOV
    private float currentFov = 42;
    /// <summary>
    /// The FOV label has no decimals and ends in a degree sign; for example, 42.6 shows as 43°.
    /// </summary>
    public Text fovText;
    public Slider fovSlider;

    /// <summary>
    /// Group flags read by ApplySettings. Each flag selects one block of writes and is cleared once
    /// that block has run. A flag set by a handler stays set even if the value is moved back to the
    /// saved one.
    /// </summary>
    private bool isDisplayChanged;
    /// <summary>
    /// Set by the resolution, display mode, quality, texture, vsync, frame cap, shadow distance,
    /// shadow-on-water and water detail handlers. Its block also calls Screen.SetResolution, so any
    /// of these re-applies the chosen resolution and screen mode.
    /// </summary>
    private bool isGraphicsChanged;
    /// <summary>
    /// Set by the blur, bloom, chromatic aberration, anti-aliasing, ambient occlusion and
    /// underwater blur handlers, and also by SetUnitLength.
    /// </summary>
    private bool isGraphicsPostprocessingChanged;

    // Resolutions
    Resolution[] resolutions;
    public Text resolutionText;
    /// <summary>
    /// Index into the filtered resolutions array, not into Screen.resolutions. It is only
    /// meaningful after GetGraphicStartsSettings has built that array.
    /// </summary>
    private int currentSetsresolution;

    // Display Modes
    enum DisplayMode
    {
        Fullscreen,
        Windowed,
    };
    /// <summary>
    /// Drives the fullscreen argument that ApplySettings passes to Screen.SetResolution. For this
    /// setting Apply reads the enum, not the int.
    /// </summary>
    private DisplayMode displayMod;
    public Text displayModeText;
    /// <summary>
    /// SetDisplayMode steps this between 0 (Fullscreen) and 1 (Windowed).
    /// </summary>
    private int currentDisplayMode;

    /// <summary>
    /// Loaded from QualitySettings.GetQualityLevel rather than SettingsData. SetQualityMode cycles
    /// the int through 0 to 3, and Apply passes it to QualitySettings.SetQualityLevel.
    /// </summary>
    private QualityMode qualityMode = QualityMode.High;
    public Text displayQualityText;
    private int currentQualityMode;

    private TextureQualityMode textureQualityMode = TextureQualityMode.Ultra;
    public Text displayTextureQualityText;
    /// <summary>
    /// Used directly as QualitySettings.masterTextureLimit, where each step halves texture size per
    /// side: 0 is full size and 3 is one eighth. This is why TextureQualityMode lists Ultra first.
    /// </summary>
    private int currentTextureQualityMode = 3;

    /// <summary>
    /// Stored in PlayerPrefs under _WaterPlanarModeKey rather than SettingsData. The int runs from
    /// -1 to 4, which is wider than WaterQualityMode's named values, and GetInt falls back to 1
    /// when the key is absent.
    /// </summary>
    private WaterQualityMode waterPlanarMode = WaterQualityMode.Medium;
    public Text waterPlanarText;
    private int currentWaterPlanarMode;

    /// <summary>
    /// Same range, storage and fallback as the planar mode, under _WaterSSRModeKey.
    /// </summary>
    private WaterQualityMode waterSSRMode = WaterQualityMode.Medium;
    public Text waterSSRText;
    private int currentWaterSSRMode;

    private VsyncMode vsyncMode = VsyncMode.On;
    public Text displayVsyncText;
    /// <summary>
    /// Becomes QualitySettings.vSyncCount unchanged: 0 turns vsync off and 1 waits for every
    /// vertical blank.
    /// </summary>
    private int currentVsyncMode;

    private BlurMode blurMode = BlurMode.On;
    public Text displayBlurText;
    /// <summary>
    /// Saved as IsBlurEnabled when the post-processing block runs; 1 means on.
    /// </summary>
    private int currentBlurMode;

    public Text blurUnderwaterText;
    public Slider blurUnderwaterSlider;
    /// <summary>
    /// The underwater blur label shows this value times 100 without a percent sign; for example,
    /// 0.35 shows as 35.
    /// </summary>
    private float currentBlurUnderwater;

    private BloomMode bloomMode = BloomMode.On;
    public Text displayBloomText;
    private int currentBloomMode;

    private ChromaticMode chromaticMode = ChromaticMode.On;
    public Text displayChromaticText;
    private int currentChromaticMode;

    private AAMode aaMode = AAMode.SMAA;
    public Text displayAaText;
    /// <summary>
    /// Index 0 to 3 in AAMode order, saved as AntiAliasingModeIndex. The label uses the enum name,
    /// so 2 shows SMAA, except for 0, which shows the localized Off text.
    /// </summary>
    private int currentAaMode;

    private AOMode aoMode = AOMode.On;
    public Text displayAoText;
    private int currentAoMode;

    private ResidenceMusic residenceMusic = ResidenceMusic.On;
    public Text displayResidenceMusicText;
    /// <summary>
    /// 1 means on. Apply saves it and mutes or unmutes a MasterAudio group to match.
    /// </summary>
    private int currentResidenceMusicMode;


    /// <summary>
    /// Frame cap handed to Application.targetFrameRate at Apply when vsync is off. The value -1
    /// stands for no cap, which Unity treats as the platform's default rate.
    /// </summary>
    private int targetMaxFPS;
    public Text displayMaxFps;
    /// <summary>
    /// At least two arrow buttons for the frame cap. While vsync is on, both are made
    /// non-interactable and the image is greyed, because on desktop platforms Unity ignores
    /// targetFrameRate while vSyncCount is above zero.
    /// </summary>
    public Button[] MaxFpsButtons;
    public Image MaxFpsButtonImage;
    /// <summary>
    /// Index into the profile's MaxFps array. SetMaxFps, Start and the graphics loader map index 0
    /// to no cap (-1), while the label still prints MaxFps[0].
    /// </summary>
    private int currentMaxFPSIndex;


    // ------------- Sound -------------
    public Text volumeText;
    /// <summary>
    /// Master volume slider; its handler changes AudioListener.volume at once.
    /// </summary>
    public Slider soundVolume;

    /// <summary>
    /// Set by each volume handler when its value differs from the current one, and by
    /// SetResidenceMusicMode. Apply and OnDestroy then write master volume, and Apply also saves
    /// residence music.
    /// </summary>
    private bool isSoundsChanged;

    public Text musicVolumeText;
    public Slider musicVolume;

    public Text fxVolumeText;
    public Slider fxVolume;

    public Text UnderwaterVolumeText;
    public Slider UnderwaterVolume;

    public Text WaterVolumeText;
    public Slider WaterVolume;

    public Text UIVolumeText;
    public Slider UIVolume;

    public Text EnviroVolumeText;
    public Slider EnviroVolume;

    public Text WeatherVolumeText;
    public Slider WeatherVolume;

    public Text VehicleVolumeText;
    public Slider VehicleVolume;

    /// <summary>
    /// Defaults used only until GetSoundsStartsSettings replaces them. Each value is shown times
    /// 100 with a percent sign, and the mixer handlers clamp to 0.0001..1 before converting to
    /// decibels.
    /// </summary>
    private float currentSoundsVolume = 1;
    private float currentMusicVolume = 1;
    private float currentFxSoundsVolume = 1;
    private float currentUnderwaterSoundsVolume = 1;
    private float currentWaterSoundsVolume = 1;
    private float currentUISoundsVolume = .5f;
    private float currentEnviroSoundsVolume = .5f;
    private float currentWeatherSoundsVolume = .5f;
    private float currentVehicleSoundsVolume = .5f;


    //------------- Controls -------------
    public Text intesityFogText;
    public Slider intesityFog;
    /// <summary>
    /// Fog intensity as a fraction. The label shows it times 100, so 0.8 shows as 80%, and the
    /// display block saves it as FogIntensityValue.
    /// </summary>
    private float currentintesityFog = 1;

    public Slider mouseSensitivity;
    /// <summary>
    /// Pending mouse sensitivity. The controls block saves mouseSensitivity.value itself, so this
    /// copy only mirrors the slider.
    /// </summary>
    private float currentMouseSensitivity = 2;

    public Slider cursorSensitivity;
    /// <summary>
    /// Written by two blocks: the display block saves this field and the controls block saves the
    /// slider. When both run in one Apply, the controls value is written last.
    /// </summary>
    private float currentCursorSensitivity = 2;

    public Text displayFishCursorText;
    private FishCursorMode fishCursorMode = FishCursorMode.On;
    /// <summary>
    /// 1 means on; the display block saves it as IsFishCursorEnabled.
    /// </summary>
    private int currentFishCursorMode;

    // Invert Mouse
    enum InvertMouse
    {
        Off,
        On,
    };
    /// <summary>
    /// Y-axis inversion. The InvertMouse enum is shared with the X-axis setting below, with 0 for
    /// off and 1 for on.
    /// </summary>
    private InvertMouse invertMouseMode;
    private int currentInvertMouse;
    public Text displayInvertMouseText;

    // Invert Mouse X
    private InvertMouse invertMouseXMode;
    /// <summary>
    /// The controls block saves this as IsMouseXInverted.
    /// </summary>
    private int currentInvertMouseX;
    public Text displayInvertMouseXText;

    /// <summary>
    /// Set by the sensitivity, invert, smooth camera and controller handlers; it selects the
    /// controls block of ApplySettings.
    /// </summary>
    private bool isControlsChanged;

    public Text smoothCameraText;
    private SmoothCamera smoothcamera = SmoothCamera.On;
    /// <summary>
    /// 1 means smoothing on; saved as IsSmoothCameraEnabled.
    /// </summary>
    private int currentsmooothcamera;

    // Units
    enum UnitWeight
    {
        Kg,
        Lb,
    };
    private UnitWeight unitWeight;
    public Text unitWeightText;
    /// <summary>
    /// Index 0 (Kg) or 1 (Lb), saved as WeightUnitIndex and loaded by the display page loader.
    /// </summary>
    private int currentunitWeight;

    // Units
    enum UnitLength
    {
        cm,
        cals,
        foots,
    };
    private UnitLength unitLength;
    public Text unitLengthText;
    /// <summary>
    /// Index 0 to 2 with cm, inches and feet labels, saved as LengthUnitIndex.
    /// </summary>
    private int currentunitLength;


    // Times
    enum TimeZone
    {
        _24, _12
    };
    private TimeZone timeZone;
    public Text timeZoneText;
    /// <summary>
    /// 0 is the 24-hour convention and 1 the 12-hour one, saved as TimeConventionIndex.
    /// </summary>
    private int currenttimeZone;

    // Light Shafts
    private LightShafts lightShafts = LightShafts.On;
    /// <summary>
    /// 1 means on; the display block saves it as IsLightShaftEnabled.
    /// </summary>
    private int currentlightShafts;
    public Text displayLightShaftsText;

    // TemperatureUnit
    enum TemperatureUnit
    {
        C,F,K
    };
    private TemperatureUnit temperature;
    public Text temperatureUnitText;
    /// <summary>
    /// 0 is C, 1 is F and 2 is K. The label is the plain letter rather than localized text, and the
    /// index is saved as TemperatureUnitIndex.
    /// </summary>
    private int currentunitTemperature;

    // Controller
    private ControllerSetup controllerSetup = ControllerSetup.RightHand;
    /// <summary>
    /// Stored on the current player profile's controllerSetup rather than in SettingsData; 0 is
    /// left hand and 1 is right hand.
    /// </summary>
    private int currentcontrollerSetup;
    public Text displayControllerSetupText;
    public Text controllerVibrationText;
    private ControllerVibration controllerVibration = ControllerVibration.On;
    /// <summary>
    /// Saved as IsControllerVibrationEnabled. Its row is hidden while no gamepad is connected.
    /// </summary>
    private int currentcontrollerVibration;

    /// <summary>
    /// Clamped to the slider's range when loaded; for example, with a slider from 0 to 200, a saved
    /// 500 shows as 200. The graphics block saves it as ShadowDistanceValue.
    /// </summary>
    private float currentShadowDistance = 1.0f;
    public Text shadowDistanceText;
    public Slider shadowDistance;

    private ShadowOnWater shadowOnWater = ShadowOnWater.On;
    /// <summary>
    /// Kept on the player profile's shadowOnWater flag; 1 means on.
    /// </summary>
    private int currentShadowOnWater;
    public Text shadowOnWaterText;

    /// <summary>
    /// Float size multiplier. The label rounds it, so 1.6 shows as x2.
    /// </summary>
    private float currentfloatScale = 1;
    public Text floatScaleText;
    public Slider floatScaleSlider;

    // Realistic Line Indicator
    enum RealisticLineIndicator
    {
        Off,
        On,
    };
    private RealisticLineIndicator realisticLineIndicator;
    /// <summary>
    /// 1 means on; saved as IsLineIndicatorEnabledOnRealistic.
    /// </summary>
    private int currentRealisticLineIndicator;
    public Text RealisticLineIndicatorText;

    // Hide Chat
    enum HideChat
    {
        Off,
        On,
    };
    private HideChat hideChat;
    /// <summary>
    /// Index 1 is saved as IsChatEnabled true and 0 as false. The loader maps that flag back to 1
    /// and 0.
    /// </summary>
    private int currentHideChat;
    public Text hideChatText;

    /// <summary>
    /// Rows that FixedUpdate shows or hides on every physics step, depending on whether the Input
    /// System reports a current gamepad.
    /// </summary>
    public GameObject ControllerSetupGameObject;
    public GameObject ControllerVibrationGameObject;

    /// <summary>
    /// Start hides this list when the current player's game mode is Normal, and hides the realistic
    /// list when it is Realistic.
    /// </summary>
    public GameObject[] HideInNormalMode;
    public GameObject[] HideInRealisticMode;

    enum AAMode
    {
        Off,
        FXAA,
        SMAA,
        TXAA
    }

    enum AOMode
    {
        Off,
        On
    }

    enum BloomMode
    {
        Off,
        On
    }

    enum BlurMode
    {
        Off,
        On
    }

    enum ChromaticMode
    {
        Off,
        On
    }

    enum ControllerSetup
    {
        LeftHand,
        RightHand
    }

    enum ControllerVibration
    {
        Off,
        On
    }



    enum FishCursorMode
    {
        Off,
        On
    }



    enum LightShafts
    {
        Off,
        On
    }

    /// <summary>
    /// SettingChanged also uses these values to label the 0 to 3 water detail levels. Ultra (4)
    /// lies outside the range the arrow handlers produce.
    /// </summary>
    enum QualityMode
    {
        Low,
        Medium,
        High,
        VeryHigh,
        Ultra
    }
    enum ResidenceMusic
    {
        Off,
        On
    }

    enum ShadowOnWater
    {
        Off,
        On
    }

    enum SmoothCamera
    {
        Off,
        On
    }

    /// <summary>
    /// Ordered so that each numeric value equals the QualitySettings.masterTextureLimit it stands
    /// for.
    /// </summary>
    enum TextureQualityMode
    {
        Ultra,
        High,
        Medium,
        Low
    }

    enum VsyncMode
    {
        Off,
        On
    }

    /// <summary>
    /// The named values cover 0 to 3, but the water handlers and PlayerPrefs hold -1 to 4. Casts
    /// can therefore hold unnamed values, and ToString on those yields the number.
    /// </summary>
    enum WaterQualityMode
    {
        Low,
        Medium,
        High,
        Ultra
    }

    //Audio
    [SerializeField] private AudioMixer enviroMixer;
    /// <summary>
    /// Each mixer needs an exposed parameter named MasterVolume, which its volume handler sets in
    /// decibels. The call is skipped when the field is null.
    /// </summary>
    [SerializeField] private AudioMixer FXMixer;
    [SerializeField] private AudioMixer musicMixer;
    [SerializeField] private AudioMixer UIMixer;
    [SerializeField] private AudioMixer underwaterMixer;
    [SerializeField] private AudioMixer vehicleMixer;
    [SerializeField] private AudioMixer waterMixer;
    [SerializeField] private AudioMixer weatherMixer;

    /// <summary>
    /// Page last opened by ShowContent. ResetsSettingsToDefault reopens it so its labels show the
    /// reset values.
    /// </summary>
    private int currentSettingContent;

    // settings to save
    public const string _WaterSSRModeKey = "Settings_WaterSSRMode";
    /// <summary>
    /// PlayerPrefs keys for the two water quality modes. They are public constants, so other
    /// classes can read the same entries.
    /// </summary>
    public const string _WaterPlanarModeKey = "Settings_WaterPlanarMode";

    // sending events stuff
    private int currentMeshDetail;
    /// <summary>
    /// Water detail levels 0 to 3, sent through the static events below. Nothing in this class
    /// loads or saves them, so each menu instance starts them at 0.
    /// </summary>
    private int currentWaveDetail;
    private int currentDynamicWavesDetail;
    private int currentReflectionsLevel;
    private int currentWaterVolumetricLighting;
    private int currentCausticLevel;
    /// <summary>
    /// Labels for those levels, filled through SettingChanged.
    /// </summary>
    [SerializeField] private Text _MeshDetailText;
    [SerializeField] private Text _WaveDetailText;
    [SerializeField] private Text _DynamicWavesDetail;
    [SerializeField] private Text _ReflectionDetailText;
    [SerializeField] private Text _VolumetricLightingText;
    [SerializeField] private Text _CausticLightingText;

    private void Start()
    {
        // Loads Rewired's user data store when the menu starts; OnDestroy saves it again.
        ReInput.userDataStore.Load();
        // Nothing is pending yet, so Apply stays hidden until a handler changes something.
        ApplyButton.SetActive(false);

        // Three cases set up the header and camera: a running game scene (FScriptsHandler), a
        // residence scene, or neither. In the last case the header and mask are hidden and the
        // camera keeps its scene pose.
        if (FScriptsHandler.Instance != null)
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
            // Copies the player camera's position and rotation onto the menu camera in one call.
            mCamera.transform.SetPositionAndRotation(FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.position, FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.rotation);
        }
        else if (FindObjectOfType<Residence>())
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
            mCamera.transform.SetPositionAndRotation(Camera.main.transform.position, Camera.main.transform.rotation);           
        }
        else
        {
            playerHeader.gameObject.SetActive(false);
            mainContentMaskImage.enabled = false;
        }
        
        // Unity expects a single active AudioListener. The count includes this camera's own
        // listener, so any other listener in the scene turns this one off.
        if (FindObjectsOfType<AudioListener>().Length > 1)
        {
            mCamera.GetComponent<AudioListener>().enabled = false;
        }

        // The two game-mode checks are independent, so a mode that is neither Normal nor Realistic
        // hides nothing.
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Normal)
        {
            for (int i = 0; i < HideInNormalMode.Length; i++)
            {
                HideInNormalMode[i].SetActive(false);
            }
        }

        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().GameMode == GameManager.PlayerData.CPlayer.GameMode.Realistic)
        {
            for (int i = 0; i < HideInRealisticMode.Length; i++)
            {
                HideInRealisticMode[i].SetActive(false);
            }
        }

        // Apply also stores these fields of other pages, so they are loaded here as their pages load
        // them; the frame cap is the saved one, as SetMaxFps turns an index into a cap.
        currentCursorSensitivity = Singleton<SaveDataManager>.Instance.SettingsData.GamepadCursorSensitivityValue;
        currentBlurUnderwater = Singleton<SaveDataManager>.Instance.SettingsData.BlurUnderwaterSetting;
        currentWaterPlanarMode = PlayerPrefs.GetInt(_WaterPlanarModeKey, 1);
        currentWaterSSRMode = PlayerPrefs.GetInt(_WaterSSRModeKey, 1);
        currentShadowOnWater = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].shadowOnWater ? 1 : 0;
        // For example, with MaxFpsIndex 2 and a profile MaxFps of {0, 30, 60}, targetMaxFPS
        // becomes 60; with index 0 it becomes -1.
        targetMaxFPS = Singleton<SaveDataManager>.Instance.SettingsData.MaxFpsIndex >= 1 ? GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps[Singleton<SaveDataManager>.Instance.SettingsData.MaxFpsIndex] : -1;
        currentMaxFPSIndex = Singleton<SaveDataManager>.Instance.SettingsData.MaxFpsIndex;

        // Opens the graphics page, whose loader also builds the resolutions array that
        // ApplySettings indexes.
        ShowContent(1);
    }

    

    /// <summary>
    /// Polls on every physics step instead of reacting to device events. The controller rows follow
    /// whether a gamepad is connected, and the controls labels follow GameManager's controller
    /// type, so connecting a pad updates the page while it is open.
    /// </summary>
    private void FixedUpdate()
    {
        if (Gamepad.current != null)
        {
            ControllerSetupGameObject.SetActive(true);
            ControllerVibrationGameObject.SetActive(true);
        }
        else
        {
            ControllerSetupGameObject.SetActive(false);
            ControllerVibrationGameObject.SetActive(false);
        }

        SetupControlsPageByController();
    }

    private void SetupControlsPageByController()
    {
        // Keyboard and mouse get the mouse wording; any other controller type gets the gamepad
        // wording for the same two rows.
        if (GameManager.Instance.controllerType == GameManager.ControllerType.KeyboardMouse)
        {
            controlsLabelText[0].text = LanguageManager.Instance.GetText("SETTINGS_MOUSE_SENSITIVE");
            controlsLabelText[1].text = LanguageManager.Instance.GetText("SETTINGS_INVERT_MOUSE_AXIS");
        }
        else
        {
            controlsLabelText[0].text = LanguageManager.Instance.GetText("SETTINGS_GAMEPAD_SENSITIVE");
            controlsLabelText[1].text = LanguageManager.Instance.GetText("SETTINGS_INVERT_GAMEPAD_AXIS");
        }
    }

    public void ShowContent(int index)
    {
        // Hides every page first, so only the requested page stays active.
        for (int i = 0; i < SettingsContents.Length; i++)
        {
            SettingsContents[i].gameObject.SetActive(false);
        }

        // An index outside SettingsContents throws here before any loader runs.
        SettingsContents[index].gameObject.SetActive(true);

        currentSettingContent = index;

        // Only page 5 hides the Apply button. For the other pages the button keeps its state, so a
        // pending change stays visible when moving between pages.
        if (index == 5)
            ApplyButton.SetActive(false);

        // Each loader overwrites its page's pending fields from the saved sources. Reopening a
        // page therefore replaces its unapplied values while its group flag stays set, and the
        // next Apply writes the reloaded values.
        switch (index)
        {
            case 0:
                GetLanguageStartsSettings();
                break;
            case 1:
                GetGraphicStartsSettings();
                break;
            case 2:
                GetSoundsStartsSettings();
                break;
            case 3:
                GetControlsStartsSettings();
                break;
            case 4:
                GetDisplayStartsSettings();
                break;
            case 6:
                GetGraphicWaterStartsSettings();
                break;
        }
    }


    /////////////////RESET SETTINGS/////////////
    public void DefualtButton()
    {
        // Asks for confirmation through GameManager's message box under this object's Canvas; the
        // reset itself runs in ResetsSettingsToDefault.
        GameManager.Instance.CreateMessageBox("SETTINGS_RESET_TO_DEFAULT",transform.GetComponent<Canvas>().transform, 12, 0);
    }

    public void ResetsSettingsToDefault()
    {
        // Resets SettingsData and then reloads the current page so it shows the defaults. Other
        // pages pick the defaults up when next opened. The running screen, quality and audio state
        // is not changed here.
        Singleton<SaveDataManager>.Instance.ResetSettingsData();
        ShowContent(currentSettingContent);
    }

    /////////////////CONTROL/////////////
    private void GetControlsStartsSettings() 
    {
        // Controls loader. It reads sensitivity, inversion, smoothing and vibration from
        // SettingsData and the hand setup from the player profile, and sets each enum, its int and
        // its label.
        currentMouseSensitivity = Singleton<SaveDataManager>.Instance.SettingsData.MouseSensitivityValue;
        mouseSensitivity.value = currentMouseSensitivity;

        currentCursorSensitivity = Singleton<SaveDataManager>.Instance.SettingsData.GamepadCursorSensitivityValue;
        cursorSensitivity.value = currentCursorSensitivity;

        invertMouseMode = Singleton<SaveDataManager>.Instance.SettingsData.IsMouseYInverted ? InvertMouse.On : InvertMouse.Off;
        currentInvertMouse = (int)invertMouseMode;
        if (invertMouseMode == InvertMouse.Off)
        {
            displayInvertMouseText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (invertMouseMode == InvertMouse.On)
        {
            displayInvertMouseText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        invertMouseXMode = Singleton<SaveDataManager>.Instance.SettingsData.IsMouseXInverted ? InvertMouse.On : InvertMouse.Off;
        currentInvertMouseX = (int)invertMouseXMode;
        if (invertMouseXMode == InvertMouse.Off)
        {
            displayInvertMouseXText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (invertMouseXMode == InvertMouse.On)
        {
            displayInvertMouseXText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        smoothcamera = Singleton<SaveDataManager>.Instance.SettingsData.IsSmoothCameraEnabled ? SmoothCamera.On : SmoothCamera.Off;
        currentsmooothcamera = (int)smoothcamera;
        if (smoothcamera == SmoothCamera.Off)
        {
            smoothCameraText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (smoothcamera == SmoothCamera.On)
        {
            smoothCameraText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        // The profile stores the hand as an int that is cast straight to ControllerSetup, so 0 is
        // left and 1 is right.
        controllerSetup = (ControllerSetup)GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].controllerSetup;
        currentcontrollerSetup = (int)controllerSetup;
        unitWeightText.text = unitWeight.ToString();
        if (controllerSetup == ControllerSetup.LeftHand)
        {
            displayControllerSetupText.text = LanguageManager.Instance.GetText("SETTINGS_CONTROLLER_LEFT_HAND");
        }
        if (controllerSetup == ControllerSetup.RightHand)
        {
            displayControllerSetupText.text = LanguageManager.Instance.GetText("SETTINGS_CONTROLLER_RIGHT_HAND");
        }

        controllerVibration = Singleton<SaveDataManager>.Instance.SettingsData.IsControllerVibrationEnabled ? ControllerVibration.On : ControllerVibration.Off;
        currentcontrollerVibration = (int)controllerVibration;
        if (controllerVibration == ControllerVibration.Off)
        {
            controllerVibrationText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (controllerVibration == ControllerVibration.On)
        {
            controllerVibrationText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
    }

    /////////////////SOUND/////////////
    private void GetSoundsStartsSettings()
    {
        // Local helper that returns early when the slider or label is missing, using Unity's bool
        // conversion, and formats the label; for example, 0.75 becomes 75%.
        void SetSliderAndText(Slider slider, Text text, float value)
        {
            if (!slider || !text) return;
            slider.value = value;
            text.text = (value * 100).ToString("F0") + "%";
        }      
        
        // Only the pending fields and widgets change here; the mixers and AudioListener are left
        // as they are.
        currentSoundsVolume = Singleton<SaveDataManager>.Instance.SettingsData.MasterVolume;
        SetSliderAndText(soundVolume, volumeText, currentSoundsVolume);
        
        currentMusicVolume = Singleton<SaveDataManager>.Instance.SettingsData.MusicVolume;
        SetSliderAndText(musicVolume, musicVolumeText, currentMusicVolume);
        
        currentFxSoundsVolume = Singleton<SaveDataManager>.Instance.SettingsData.FXVolume;
        SetSliderAndText(fxVolume, fxVolumeText, currentFxSoundsVolume);
        
        currentUnderwaterSoundsVolume = Singleton<SaveDataManager>.Instance.SettingsData.UnderwaterVolume;
        SetSliderAndText(UnderwaterVolume, UnderwaterVolumeText, currentUnderwaterSoundsVolume);
        
        currentWaterSoundsVolume = Singleton<SaveDataManager>.Instance.SettingsData.WaterVolume;
        SetSliderAndText(WaterVolume, WaterVolumeText, currentWaterSoundsVolume);
        
        currentUISoundsVolume = Singleton<SaveDataManager>.Instance.SettingsData.UIVolume;
        SetSliderAndText(UIVolume, UIVolumeText, currentUISoundsVolume);
        
        currentEnviroSoundsVolume = Singleton<SaveDataManager>.Instance.SettingsData.EnviroVolume;
        SetSliderAndText(EnviroVolume, EnviroVolumeText, currentEnviroSoundsVolume);
        
        currentWeatherSoundsVolume = Singleton<SaveDataManager>.Instance.SettingsData.WeatherVolume;
        SetSliderAndText(WeatherVolume, WeatherVolumeText, currentWeatherSoundsVolume);
        
        currentVehicleSoundsVolume = Singleton<SaveDataManager>.Instance.SettingsData.VehicleVolume;
        SetSliderAndText(VehicleVolume, VehicleVolumeText, currentVehicleSoundsVolume);

        // The int is set even when the label is absent, because the sounds block of ApplySettings
        // saves it.
        currentResidenceMusicMode = Singleton<SaveDataManager>.Instance.SettingsData.IsResidenceMusicEnabled ? 1 : 0;
        // Residence music is shown only when its label exists in this menu.
        if (displayResidenceMusicText)
        {
            residenceMusic = Singleton<SaveDataManager>.Instance.SettingsData.IsResidenceMusicEnabled ? ResidenceMusic.On : ResidenceMusic.Off;
            displayResidenceMusicText.text = (int)residenceMusic == 0 ? LanguageManager.Instance.GetText("SETTINGS_OFF") : LanguageManager.Instance.GetText("SETTINGS_ON");
        }
    }

    ////////////////DISPLAY///////////////
    private void GetDisplayStartsSettings()
    {
        // Display loader. It fills FOV, fish cursor, light shafts, units, fog, time convention,
        // temperature, float size, line indicator and chat from SettingsData; the display block of
        // ApplySettings saves all of these.
        currentFov = Singleton<SaveDataManager>.Instance.SettingsData.FOVValue;
        fovSlider.value = currentFov;
        fovText.text = currentFov.ToString("F0") + "°";

        fishCursorMode = Singleton<SaveDataManager>.Instance.SettingsData.IsFishCursorEnabled ? FishCursorMode.On : FishCursorMode.Off;
        currentFishCursorMode = (int)fishCursorMode; 
        if (fishCursorMode == FishCursorMode.Off)
        {
            displayFishCursorText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (fishCursorMode == FishCursorMode.On)
        {
            displayFishCursorText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        lightShafts = Singleton<SaveDataManager>.Instance.SettingsData.IsLightShaftEnabled ? LightShafts.On : LightShafts.Off;
        currentlightShafts = (int)lightShafts;
        if (lightShafts == LightShafts.Off)
        {
            displayLightShaftsText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (lightShafts == LightShafts.On)
        {
            displayLightShaftsText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        // The saved index is cast straight to the enum. A value other than 0 or 1 matches no
        // branch below, so the label keeps the number from ToString.
        unitWeight = (UnitWeight)Singleton<SaveDataManager>.Instance.SettingsData.WeightUnitIndex;
        currentunitWeight = (int)unitWeight;
        unitWeightText.text = unitWeight.ToString();
        if (unitWeight == UnitWeight.Kg)
        {
            unitWeightText.text = LanguageManager.Instance.GetText("SETTINGS_KG");
        }
        if (unitWeight == UnitWeight.Lb)
        {
            unitWeightText.text = LanguageManager.Instance.GetText("SETTINGS_LB");
        }

        // Length has three values: 0 is cm, 1 inches and 2 feet. Each branch overwrites the label.
        unitLength = (UnitLength)Singleton<SaveDataManager>.Instance.SettingsData.LengthUnitIndex;
        currentunitLength = (int)unitLength;
        unitLengthText.text = unitWeight.ToString();
        if (unitLength == UnitLength.cm)
        {
            unitLengthText.text = LanguageManager.Instance.GetText("SETTINGS_CM");
        }
        if (unitLength == UnitLength.cals)
        {
            unitLengthText.text = LanguageManager.Instance.GetText("SETTINGS_INCHES");
        }
        if (unitLength == UnitLength.foots)
        {
            unitLengthText.text = LanguageManager.Instance.GetText("SETTINGS_FOOTS");
        }

        currentintesityFog = Singleton<SaveDataManager>.Instance.SettingsData.FogIntensityValue;
        intesityFog.value = currentintesityFog;
        intesityFogText.text = (currentintesityFog * 100).ToString("F0") + "%";

        timeZone = (TimeZone)Singleton<SaveDataManager>.Instance.SettingsData.TimeConventionIndex;
        currenttimeZone = (int)timeZone;
        timeZoneText.text = timeZone.ToString();
        if (timeZone == TimeZone._24)
        {
            timeZoneText.text = LanguageManager.Instance.GetText("SETTINGS_24");
        }
        if (timeZone == TimeZone._12)
        {
            timeZoneText.text = LanguageManager.Instance.GetText("SETTINGS_12");
        }

        temperature = (TemperatureUnit)Singleton<SaveDataManager>.Instance.SettingsData.TemperatureUnitIndex;
        currentunitTemperature = (int)temperature;
        temperatureUnitText.text = temperature.ToString();
        if (temperature == TemperatureUnit.C)
        {
            temperatureUnitText.text = "C";
        }
        if (temperature == TemperatureUnit.F)
        {
            temperatureUnitText.text = "F";
        }
        if (temperature == TemperatureUnit.K)
        {
            temperatureUnitText.text = "K";
        }

        currentfloatScale = Singleton<SaveDataManager>.Instance.SettingsData.FloatSizeValue;
        floatScaleSlider.value = currentfloatScale;
        floatScaleText.text = "x" + currentfloatScale.ToString("F0");

        realisticLineIndicator = Singleton<SaveDataManager>.Instance.SettingsData.IsLineIndicatorEnabledOnRealistic ? RealisticLineIndicator.On : RealisticLineIndicator.Off;
        currentRealisticLineIndicator = (int)realisticLineIndicator;
        if (currentRealisticLineIndicator == 0)
        {
            RealisticLineIndicatorText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (currentRealisticLineIndicator == 1)
        {
            RealisticLineIndicatorText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        hideChat = Singleton<SaveDataManager>.Instance.SettingsData.IsChatEnabled ? HideChat.On : HideChat.Off;
        currentHideChat = (int)hideChat;
        if (currentHideChat == 0)
        {
            hideChatText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (currentHideChat == 1)
        {
            hideChatText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
    }

    private void GetLanguageStartsSettings()
    {
        // Shows the running language and finds its index. If the language is not in languagesList,
        // IndexOf gives -1, and the next SetLanguage(1) moves to 0.
        displayLanguageText.text = LanguageManager.Instance.currentLanguage;
        currentLanguageIndex = LanguageManager.Instance.languagesList.IndexOf(LanguageManager.Instance.currentLanguage);
    }

    public void SetFov()
    {
        // The label updates on every slider move. Apply only appears when the value differs from
        // the saved FOV, but once the flag is set it stays set even if the slider returns.
        currentFov = fovSlider.value;
        fovText.text = currentFov.ToString("F0") + "°";
        if (currentFov != Singleton<SaveDataManager>.Instance.SettingsData.FOVValue)
        {
            ApplyButton.SetActive(true);
            isDisplayChanged = true;
        }
    }

    public void SetFishCursorMode(int arrow)
    {
        // Arrow is the step from the left or right button. The two values wrap, so 1 + 1 = 2
        // becomes 0 and 0 - 1 = -1 becomes 1; the other on/off handlers below use the same wrap.
        currentFishCursorMode += arrow;
        if (currentFishCursorMode < 0)
        {
            currentFishCursorMode = 1;
        }
        if (currentFishCursorMode == 2)
        {
            currentFishCursorMode = 0;
        }
        fishCursorMode = (FishCursorMode)currentFishCursorMode;
        if (fishCursorMode == FishCursorMode.Off)
        {
            displayFishCursorText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (fishCursorMode == FishCursorMode.On)
        {
            displayFishCursorText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        ApplyButton.SetActive(true);
        isDisplayChanged = true;
    }

    public void SetLanguage(int arrow)
    {
        // Wraps over the language count: with 5 languages, 4 + 1 becomes 0 and 0 - 1 becomes 4.
        // The language changes only when ApplySettings calls LanguageManager.SetLanguage.
        currentLanguageIndex += arrow;
        if (currentLanguageIndex < 0)
        {
            currentLanguageIndex = LanguageManager.Instance.languagesList.Count - 1;
        }
        if (currentLanguageIndex == LanguageManager.Instance.languagesList.Count)
        {
            currentLanguageIndex = 0;
        }
        displayLanguageText.text = LanguageManager.Instance.languagesList[currentLanguageIndex];
        ApplyButton.SetActive(true);
        isLanguageChanged = true;
    }

    public void SetCursorSensitivitySlider(float value)
    {
        // Nudges the slider for button or gamepad input. Unity's Slider clamps the value to its
        // min and max, so repeated presses stop at the ends.
        cursorSensitivity.value += value;
    }

    public void SetCursorSensitivity() // sensitivity
    {
        // Only the pending value changes here. The controls block saves cursorSensitivity.value,
        // and the display block saves this field.
        currentCursorSensitivity = cursorSensitivity.value;
        ApplyButton.SetActive(true);
        isControlsChanged = true;       
    }

    public void SetMouseSensitivitySlider(float value)
    {
        // Mouse sensitivity nudge; the slider clamps the result to its range.
        mouseSensitivity.value += value;
    }

    public void SetMouseSensitivity() // sensitivity
    {
        // Pending only; the controls block later saves the slider's value as
        // MouseSensitivityValue.
        currentMouseSensitivity = mouseSensitivity.value;
        ApplyButton.SetActive(true);
        isControlsChanged = true;        
    }

    public void SetInvertMouseMode(int arrow)
    {
        // Y-axis inversion toggle, saved as IsMouseYInverted by the controls block.
        currentInvertMouse += arrow;
        if (currentInvertMouse < 0)
        {
            currentInvertMouse = 1;
        }
        if (currentInvertMouse == 2)
        {
            currentInvertMouse = 0;
        }
        invertMouseMode = (InvertMouse)currentInvertMouse;
        if (invertMouseMode == InvertMouse.Off)
        {
            displayInvertMouseText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (invertMouseMode == InvertMouse.On)
        {
            displayInvertMouseText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        ApplyButton.SetActive(true);
        isControlsChanged = true;
    }

    public void SetInvertMouseXMode(int arrow)
    {
        // X-axis toggle with the same wrap as the Y axis; it uses its own int and label.
        currentInvertMouseX += arrow;
        if (currentInvertMouseX < 0)
        {
            currentInvertMouseX = 1;
        }
        if (currentInvertMouseX == 2)
        {
            currentInvertMouseX = 0;
        }
        invertMouseXMode = (InvertMouse)currentInvertMouseX;
        if (invertMouseXMode == InvertMouse.Off)
        {
            displayInvertMouseXText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (invertMouseXMode == InvertMouse.On)
        {
            displayInvertMouseXText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        ApplyButton.SetActive(true);
        isControlsChanged = true;

    }

    public void SetSmoothCamera(int arrow)
    {
        // Smooth camera toggle; saved through the controls block.
        currentsmooothcamera += arrow;
        if (currentsmooothcamera < 0)
        {
            currentsmooothcamera = 1;
        }
        if (currentsmooothcamera == 2)
        {
            currentsmooothcamera = 0;
        }
        smoothcamera = (SmoothCamera)currentsmooothcamera;
        if (smoothcamera == SmoothCamera.Off)
        {
            smoothCameraText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (smoothcamera == SmoothCamera.On)
        {
            smoothCameraText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        ApplyButton.SetActive(true);
        isControlsChanged = true;
    }

    public void SetControllerSetup(int arrow)
    {
        // Hand setup toggle. Apply writes it into the player profile by index, not into
        // SettingsData.
        currentcontrollerSetup += arrow;
        if (currentcontrollerSetup < 0)
        {
            currentcontrollerSetup = 1;
        }
        if (currentcontrollerSetup == 2)
        {
            currentcontrollerSetup = 0;
        }
        controllerSetup = (ControllerSetup)currentcontrollerSetup;
        if (controllerSetup == ControllerSetup.LeftHand)
        {
            displayControllerSetupText.text = LanguageManager.Instance.GetText("SETTINGS_CONTROLLER_LEFT_HAND");
        }
        if (controllerSetup == ControllerSetup.RightHand)
        {
            displayControllerSetupText.text = LanguageManager.Instance.GetText("SETTINGS_CONTROLLER_RIGHT_HAND");
        }
        ApplyButton.SetActive(true);
        isControlsChanged = true;
    }

    public void SetControllerVibration(int arrow)
    {
        // Vibration toggle; saved through the controls block as a bool.
        currentcontrollerVibration += arrow;
        if (currentcontrollerVibration < 0)
        {
            currentcontrollerVibration = 1;
        }
        if (currentcontrollerVibration == 2)
        {
            currentcontrollerVibration = 0;
        }
        controllerVibration = (ControllerVibration)currentcontrollerVibration;
        if (controllerVibration == ControllerVibration.Off)
        {
            controllerVibrationText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (controllerVibration == ControllerVibration.On)
        {
            controllerVibrationText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        ApplyButton.SetActive(true);
        isControlsChanged = true;
    }

    /// <summary>
    /// Master volume never shows the Apply button. It is live through AudioListener and stored by
    /// Apply or when the menu is destroyed.
    /// </summary>
    public void SetSoundVolume()
    {
        // The label shows the slider as a percentage, so 0.4 becomes 40%.
        volumeText.text = (soundVolume.value * 100).ToString("F0") + "%";
        currentSoundsVolume = soundVolume.value;

        // Master volume is heard at once through AudioListener.volume, which scales all audio
        // globally. It does not go into SettingsData here; Apply or OnDestroy writes it.
        if (currentSoundsVolume != AudioListener.volume)
        {
            AudioListener.volume = currentSoundsVolume;
            // The flag makes Apply and OnDestroy write MasterVolume. Moving the slider back to the
            // old value does not clear it.
            isSoundsChanged = true;
        }
    }

    public void SetUIVolume()
    {
        // The label shows a percentage of the UI slider.
        UIVolumeText.text = (UIVolume.value * 100).ToString("F0") + "%";
        currentUISoundsVolume = UIVolume.value;

        // Unlike master volume, UI volume is written into SettingsData at once, so it is kept even
        // if Apply is never pressed.
        float currentUIVolume = Singleton<SaveDataManager>.Instance.SettingsData.UIVolume;
        if (currentUISoundsVolume != currentUIVolume)
        {
            Singleton<SaveDataManager>.Instance.SettingsData.UIVolume = currentUISoundsVolume;
            isSoundsChanged = true;
        }

        // Converts the linear value to decibels as 20·log10(v): 1 gives 0 dB and 0.5 about -6 dB.
        // 0 is clamped to 0.0001, giving -80 dB, so log10 never sees zero.
        float dB = Mathf.Log10(Mathf.Clamp(Singleton<SaveDataManager>.Instance.SettingsData.UIVolume, 0.0001f, 1f)) * 20f;
        // Sets the mixer's exposed MasterVolume parameter. AudioMixer.SetFloat returns false,
        // without throwing, if the mixer exposes no such name.
        UIMixer?.SetFloat("MasterVolume", dB);

        // Lets a running game or residence re-read the volumes. FindObjectOfType searches the
        // scene on each slider change.
        FScriptsHandler.Instance?.AffectSoundVolume();
        FindObjectOfType<Residence>()?.AffectSoundVolume();
    }

    public void SetUIVolumeSlider(float value)
    {
        // UI volume nudge; the slider clamps it to its range.
        UIVolume.value += value;
    }

    public void SetSoundVolumeSlider(float value)
    {
        // Master volume nudge; the slider clamps it to its range.
        soundVolume.value += value;
    }

    public void SetMusicVolume()
    {
        // Music volume follows the same path as UI volume: an immediate SettingsData write,
        // decibel conversion for musicMixer, then the scene hooks.
        musicVolumeText.text = (musicVolume.value * 100).ToString("F0") + "%";
        currentMusicVolume = musicVolume.value;
        float savedMusicVolume = Singleton<SaveDataManager>.Instance.SettingsData.MusicVolume;
        if (currentMusicVolume != savedMusicVolume)
        {
            Singleton<SaveDataManager>.Instance.SettingsData.MusicVolume = currentMusicVolume;
            isSoundsChanged = true;
        }

        // For example, 0.25 gives 20·log10(0.25), about -12 dB.
        float dB = Mathf.Log10(Mathf.Clamp(Singleton<SaveDataManager>.Instance.SettingsData.MusicVolume, 0.0001f, 1f)) * 20f;
        musicMixer?.SetFloat("MasterVolume", dB);

        FScriptsHandler.Instance?.AffectSoundVolume();
        FindObjectOfType<Residence>()?.AffectSoundVolume();
    }

    public void SetMusicVolumeSlider(float value)
    {
        musicVolume.value += value;
    }

    public void SetFxVolume()
    {
        // FX volume is written into SettingsData as soon as it differs from the stored value.
        fxVolumeText.text = (fxVolume.value * 100).ToString("F0") + "%";
        currentFxSoundsVolume = fxVolume.value;

        float currentFXVolume = Singleton<SaveDataManager>.Instance.SettingsData.FXVolume;
        if (currentFxSoundsVolume != currentFXVolume)
        {
            Singleton<SaveDataManager>.Instance.SettingsData.FXVolume = currentFxSoundsVolume;
            isSoundsChanged = true;
        }

        // For example, 0.1 gives -20 dB on FXMixer.
        float dB = Mathf.Log10(Mathf.Clamp(Singleton<SaveDataManager>.Instance.SettingsData.FXVolume, 0.0001f, 1f)) * 20f;
        FXMixer?.SetFloat("MasterVolume", dB);

        FScriptsHandler.Instance?.AffectSoundVolume();
        FindObjectOfType<Residence>()?.AffectSoundVolume();
    }

    public void SetFxVolumeSlider(float value)
    {
        fxVolume.value += value;
    }

    public void SetEnviroVolume()
    {
        // Environment volume takes the same immediate path, targeting enviroMixer.
        EnviroVolumeText.text = (EnviroVolume.value * 100).ToString("F0") + "%";
        currentEnviroSoundsVolume = EnviroVolume.value;

        float currentEnviroVolume = Singleton<SaveDataManager>.Instance.SettingsData.EnviroVolume;
        if (currentEnviroSoundsVolume != currentEnviroVolume)
        {
            Singleton<SaveDataManager>.Instance.SettingsData.EnviroVolume = currentEnviroSoundsVolume;
            isSoundsChanged = true;
        }

        // For example, 0.01 gives -40 dB.
        float dB = Mathf.Log10(Mathf.Clamp(Singleton<SaveDataManager>.Instance.SettingsData.EnviroVolume, 0.0001f, 1f)) * 20f;
        enviroMixer?.SetFloat("MasterVolume", dB);


        FScriptsHandler.Instance?.AffectSoundVolume();
        FindObjectOfType<Residence>()?.AffectSoundVolume();
    }

    public void SetEnviroVolumeSlider(float value)
    {
        EnviroVolume.value += value;
    }

    public void SetWeatherVolume()
    {
        // Weather volume is saved at once and converted for weatherMixer.
        WeatherVolumeText.text = (WeatherVolume.value * 100).ToString("F0") + "%";
        currentWeatherSoundsVolume = WeatherVolume.value;

        float currentWeatherVolume = Singleton<SaveDataManager>.Instance.SettingsData.WeatherVolume;
        if (currentWeatherSoundsVolume != currentWeatherVolume)
        {
            Singleton<SaveDataManager>.Instance.SettingsData.WeatherVolume = currentWeatherSoundsVolume;
            isSoundsChanged = true;
        }

        float dB = Mathf.Log10(Mathf.Clamp(Singleton<SaveDataManager>.Instance.SettingsData.WeatherVolume, 0.0001f, 1f)) * 20f;
        weatherMixer?.SetFloat("MasterVolume", dB);

        FScriptsHandler.Instance?.AffectSoundVolume();
        FindObjectOfType<Residence>()?.AffectSoundVolume();
    }

    public void SetWeatherVolumeSlider(float value)
    {
        WeatherVolume.value += value;
    }

    public void SetVehicleVolume()
    {
        // Vehicle volume is saved at once and converted for vehicleMixer.
        VehicleVolumeText.text = (VehicleVolume.value * 100).ToString("F0") + "%";
        currentVehicleSoundsVolume = VehicleVolume.value;

        float currentVehicleVolume = Singleton<SaveDataManager>.Instance.SettingsData.VehicleVolume;
        if (currentVehicleSoundsVolume != currentVehicleVolume)
        {
            Singleton<SaveDataManager>.Instance.SettingsData.VehicleVolume = currentVehicleSoundsVolume;
            isSoundsChanged = true;
        }

        float dB = Mathf.Log10(Mathf.Clamp(Singleton<SaveDataManager>.Instance.SettingsData.VehicleVolume, 0.0001f, 1f)) * 20f;
        vehicleMixer?.SetFloat("MasterVolume", dB);

        FScriptsHandler.Instance?.AffectSoundVolume();
        FindObjectOfType<Residence>()?.AffectSoundVolume();
    }

    public void SetVehicleVolumeSlider(float value)
    {
        VehicleVolume.value += value;
    }

    public void SetWaterVolume()
    {
        // Water volume is saved at once and converted for waterMixer.
        WaterVolumeText.text = (WaterVolume.value * 100).ToString("F0") + "%";
        currentWaterSoundsVolume = WaterVolume.value;

        float currentWaterVolume = Singleton<SaveDataManager>.Instance.SettingsData.WaterVolume;
        if (currentWaterSoundsVolume != currentWaterVolume)
        {
            Singleton<SaveDataManager>.Instance.SettingsData.WaterVolume = currentWaterSoundsVolume;
            isSoundsChanged = true;
        }

        float dB = Mathf.Log10(Mathf.Clamp(Singleton<SaveDataManager>.Instance.SettingsData.WaterVolume, 0.0001f, 1f)) * 20f;
        waterMixer?.SetFloat("MasterVolume", dB);

        FScriptsHandler.Instance?.AffectSoundVolume();
        FindObjectOfType<Residence>()?.AffectSoundVolume();
    }

    public void SetWaterVolumeSlider(float value)
    {
        WaterVolume.value += value;
    }

    public void SetUnderwaterVolume()
    {
        // Underwater volume is saved at once and converted for underwaterMixer.
        UnderwaterVolumeText.text = (UnderwaterVolume.value * 100).ToString("F0") + "%";
        currentUnderwaterSoundsVolume = UnderwaterVolume.value;

        float currentUnderwaterVolume = Singleton<SaveDataManager>.Instance.SettingsData.UnderwaterVolume;
        if (currentUnderwaterSoundsVolume != currentUnderwaterVolume)
        {
            Singleton<SaveDataManager>.Instance.SettingsData.UnderwaterVolume = currentUnderwaterSoundsVolume;
            isSoundsChanged = true;
        }

        float dB = Mathf.Log10(Mathf.Clamp(Singleton<SaveDataManager>.Instance.SettingsData.UnderwaterVolume, 0.0001f, 1f)) * 20f;
        underwaterMixer?.SetFloat("MasterVolume", dB);

        FScriptsHandler.Instance?.AffectSoundVolume();
        FindObjectOfType<Residence>()?.AffectSoundVolume();

    }

    public void SetUnderwaterVolumeSlider(float value)
    {
        UnderwaterVolume.value += value;
    }

    public void SetFogInsensity()
    {
        // Fog changes always show Apply, with no comparison against the saved value.
        intesityFogText.text = (intesityFog.value * 100).ToString("F0") + "%";
        currentintesityFog = intesityFog.value;
        ApplyButton.SetActive(true);
        isDisplayChanged = true;
    }

    public void SetFogInsensitySlider(float value)
    {
        // Unlike the volume nudges, this nudge also shows Apply and sets the display flag itself,
        // even when the slider is already at its end.
        intesityFog.value += value;
        ApplyButton.SetActive(true);
        isDisplayChanged = true;
    }

    public void SetShadowDistance()
    {
        // The label rounds to whole units. The graphics block saves the value and also re-applies
        // resolution and quality.
        shadowDistanceText.text = shadowDistance.value.ToString("F0");
        currentShadowDistance = shadowDistance.value;
        ApplyButton.SetActive(true);
        isGraphicsChanged = true;
    }

    public void SetShadowDisnaceSlider(float value)
    {
        // Nudge that also sets the graphics flag directly, even when the slider is already at its
        // end.
        shadowDistance.value += value;
        ApplyButton.SetActive(true);
        isGraphicsChanged = true;
    }

    public void SetFloatSize()
    {
        // The label rounds, so 2.4 shows as x2. Apply only appears when the value differs from the
        // saved FloatSizeValue.
        floatScaleText.text = "x" + floatScaleSlider.value.ToString("F0");
        currentfloatScale = floatScaleSlider.value;
        if (currentfloatScale != Singleton<SaveDataManager>.Instance.SettingsData.FloatSizeValue)
        {
            ApplyButton.SetActive(true);
            isDisplayChanged = true;
        }
    }

    public void SetFloatSizeSlider(float value)
    {
        // Float size nudge; the slider clamps it to its range.
        floatScaleSlider.value += value;
    }

    //--------------------------GRAPHICS------------------------------------

    void GetGraphicStartsSettings()
    {
        // Initialize the list of filtered resolutions
        List<Resolution> filteredResolutions = new List<Resolution>();

        // Get all available screen resolutions
        resolutions = Screen.resolutions;
        // Screen.resolutions lists every mode the display reports. Modes under 30 Hz are dropped,
        // so a 1920x1080 24 Hz mode is left out. The fallback below needs at least one mode to
        // remain.
        for (int i = 0; i < resolutions.Length; i++)
        {
            // Check if the refresh rate is 30 or higher
            if (resolutions[i].refreshRate >= 30)
            {
                filteredResolutions.Add(resolutions[i]);
            }
        }
        // Replaces the field, so SetResolution and ApplySettings index this filtered list.
        resolutions = filteredResolutions.ToArray();

        // Determine the target refresh rate to display
        int targetRefreshRate;
        // 0 means no refresh rate has been remembered yet, so the display's current rate becomes
        // the target.
        if (GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].LastChoosenRefreshRate != 0)
        {
            targetRefreshRate = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].LastChoosenRefreshRate;
        }
        else
        {
            targetRefreshRate = Screen.currentResolution.refreshRate;
        }

        // Find the current resolution index
        bool resolutionFound = false;
        for (int i = 0; i < resolutions.Length; i++)
        {
            // Fullscreen matches the display's current resolution and allows a 1 Hz difference, so
            // a saved 60 also matches a 59 Hz mode. Windowed matches the window size and needs the
            // exact rate.
            if (Screen.fullScreen) // Fullscreen mode
            {
                // Check for exact resolution match in fullscreen mode
                if (resolutions[i].width == Screen.currentResolution.width &&
                    resolutions[i].height == Screen.currentResolution.height &&
                    (resolutions[i].refreshRate == targetRefreshRate || Mathf.Abs(resolutions[i].refreshRate - targetRefreshRate) <= 1)) // Allow a small tolerance for refresh rate
                {
                    currentSetsresolution = i;
                    resolutionFound = true;
                    break;
                }
            }
            else // Windowed mode
            {
                // Check for match in windowed mode (width and height from the screen)
                if (resolutions[i].width == Screen.width &&
                    resolutions[i].height == Screen.height &&
                    resolutions[i].refreshRate == targetRefreshRate)
                {
                    currentSetsresolution = i;
                    resolutionFound = true;
                    break;
                }
            }
        }

        // If no matching resolution is found, default to the last resolution and its refresh rate
        if (!resolutionFound)
        {
            currentSetsresolution = resolutions.Length - 1; // Default to the highest available resolution
            targetRefreshRate = resolutions[resolutions.Length - 1].refreshRate;  // Set to the highest available refresh rate
        }

        // Update the resolution and refresh rate text
        resolutionText.text = Screen.fullScreen
            ? resolutions[currentSetsresolution].width.ToString() + "x" + resolutions[currentSetsresolution].height.ToString() + " " + targetRefreshRate.ToString() + " Hz"
            : Screen.width.ToString() + "x" + Screen.height.ToString() + " " + targetRefreshRate.ToString() + " Hz";

        // Set display mode
        displayMod = Screen.fullScreen ? DisplayMode.Fullscreen : DisplayMode.Windowed;
        // The mode comes from Screen.fullScreen, so any kind of fullscreen counts as Fullscreen.
        currentDisplayMode = (int)displayMod;

        // Update display mode text
        if (displayMod == DisplayMode.Fullscreen)
        {
            displayModeText.text = LanguageManager.Instance.GetText("SETTINGS_FULLSCREEN");
        }
        if (displayMod == DisplayMode.Windowed)
        {
            displayModeText.text = LanguageManager.Instance.GetText("SETTINGS_WINDOWED");
        }

        // Update quality mode
        qualityMode = (QualityMode)QualitySettings.GetQualityLevel();
        // The running quality level is cast straight to the enum. The label branches cover 0 to 3,
        // and any other level keeps the ToString text set on the next line.
        currentQualityMode = (int)qualityMode;
        displayQualityText.text = qualityMode.ToString();
        if (qualityMode == QualityMode.Low)
        {
            displayQualityText.text = LanguageManager.Instance.GetText("SETTINGS_LOW");
        }
        if (qualityMode == QualityMode.Medium)
        {
            displayQualityText.text = LanguageManager.Instance.GetText("SETTINGS_MEDIUM");
        }
        if (qualityMode == QualityMode.High)
        {
            displayQualityText.text = LanguageManager.Instance.GetText("SETTINGS_HIGH");
        }
        if (qualityMode == QualityMode.VeryHigh)
        {
            displayQualityText.text = LanguageManager.Instance.GetText("SETTINGS_ULTRA");
        }

        // Update texture quality mode
        textureQualityMode = (TextureQualityMode)Singleton<SaveDataManager>.Instance.SettingsData.TextureQualityModeIndex;
        // Texture quality is read from SettingsData, not from QualitySettings.masterTextureLimit.
        currentTextureQualityMode = (int)textureQualityMode;
        displayTextureQualityText.text = textureQualityMode.ToString();
        if (textureQualityMode == TextureQualityMode.Ultra)
        {
            displayTextureQualityText.text = LanguageManager.Instance.GetText("SETTINGS_ULTRA");
        }
        if (textureQualityMode == TextureQualityMode.High)
        {
            displayTextureQualityText.text = LanguageManager.Instance.GetText("SETTINGS_HIGH");
        }
        if (textureQualityMode == TextureQualityMode.Medium)
        {
            displayTextureQualityText.text = LanguageManager.Instance.GetText("SETTINGS_MEDIUM");
        }
        if (textureQualityMode == TextureQualityMode.Low)
        {
            displayTextureQualityText.text = LanguageManager.Instance.GetText("SETTINGS_LOW");
        }

        // Update max FPS
        displayMaxFps.text = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps[Singleton<SaveDataManager>.Instance.SettingsData.MaxFpsIndex].ToString();

        // This matches the running frame-rate cap against the profile's list to set the arrow
        // position. If no entry matches, currentMaxFPSIndex keeps its previous value, which is the
        // saved index when the menu is first created.
        for (int i = 0; i < GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps.Length; i++)
        {
            if (Application.targetFrameRate == GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps[i])
            {
                currentMaxFPSIndex = i;
                break;
            }
        }

        // Update vsync mode
        vsyncMode = Singleton<SaveDataManager>.Instance.SettingsData.IsVSyncEnabled ? VsyncMode.On : VsyncMode.Off;
        // Vsync state comes from SettingsData, and the frame cap buttons are enabled or greyed to
        // match it.
        currentVsyncMode = (int)vsyncMode;
        if (vsyncMode == VsyncMode.Off)
        {
            displayVsyncText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
            MaxFpsButtons[0].interactable = true;
            MaxFpsButtons[1].interactable = true;
            MaxFpsButtonImage.color = Color.white;

            // With vsync off, opening the graphics page already applies the saved frame cap,
            // before Apply is pressed; index 0 is no cap (-1), as in SetMaxFps.
            Application.targetFrameRate = Singleton<SaveDataManager>.Instance.SettingsData.MaxFpsIndex >= 1 ? GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps[Singleton<SaveDataManager>.Instance.SettingsData.MaxFpsIndex] : -1;
        }
        if (vsyncMode == VsyncMode.On)
        {
            displayVsyncText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
            MaxFpsButtons[0].interactable = false;
            MaxFpsButtons[1].interactable = false;
            MaxFpsButtonImage.color = Color.grey;
        }

        // Update blur mode
        blurMode = Singleton<SaveDataManager>.Instance.SettingsData.IsBlurEnabled ? BlurMode.On : BlurMode.Off;
        // The post-processing toggles below follow one pattern: a SettingsData bool to the enum,
        // the enum to the int, and the int to the label.
        currentBlurMode = (int)blurMode;
        if (blurMode == BlurMode.Off)
        {
            displayBlurText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (blurMode == BlurMode.On)
        {
            displayBlurText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        // Update bloom mode
        bloomMode = Singleton<SaveDataManager>.Instance.SettingsData.IsBloomEnabled ? BloomMode.On : BloomMode.Off;
        currentBloomMode = (int)bloomMode;
        if (bloomMode == BloomMode.Off)
        {
            displayBloomText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (bloomMode == BloomMode.On)
        {
            displayBloomText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        // Update chromatic mode
        chromaticMode = Singleton<SaveDataManager>.Instance.SettingsData.IsChromaticAberrationEnabled ? ChromaticMode.On : ChromaticMode.Off;
        currentChromaticMode = (int)chromaticMode;
        if (chromaticMode == ChromaticMode.Off)
        {
            displayChromaticText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (chromaticMode == ChromaticMode.On)
        {
            displayChromaticText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        // Update AO mode
        aoMode = Singleton<SaveDataManager>.Instance.SettingsData.IsAmbientOcclusionEnabled ? AOMode.On : AOMode.Off;
        currentAoMode = (int)aoMode;
        if (aoMode == AOMode.Off)
        {
            displayAoText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (aoMode == AOMode.On)
        {
            displayAoText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }

        // Update AA mode
        aaMode = (AAMode)Singleton<SaveDataManager>.Instance.SettingsData.AntiAliasingModeIndex;
        currentAaMode = (int)aaMode;
        displayAaText.text = (int)aaMode == 0 ? LanguageManager.Instance.GetText("SETTINGS_OFF") : aaMode.ToString();

        // Update shadow distance
        currentShadowDistance = Singleton<SaveDataManager>.Instance.SettingsData.ShadowDistanceValue;
        // Slider.value would clamp on its own, but clamping the field first keeps
        // currentShadowDistance equal to what the slider shows, which is what Apply saves.
        currentShadowDistance = Mathf.Clamp(currentShadowDistance, shadowDistance.minValue, shadowDistance.maxValue);
        shadowDistance.value = currentShadowDistance;
        shadowDistanceText.text = currentShadowDistance.ToString("F0");
    }

    void GetGraphicWaterStartsSettings()
    {
        // Water page loader. Blur comes from SettingsData, both water modes from PlayerPrefs with
        // a fallback of 1, and shadow-on-water from the player profile.
        currentBlurUnderwater = Singleton<SaveDataManager>.Instance.SettingsData.BlurUnderwaterSetting;
        // Clamping the field keeps the saved value and the slider position the same.
        currentBlurUnderwater = Mathf.Clamp(currentBlurUnderwater, blurUnderwaterSlider.minValue, blurUnderwaterSlider.maxValue);
        blurUnderwaterSlider.value = currentBlurUnderwater;
        // For example, 0.35 is shown as 35.
        blurUnderwaterText.text = (currentBlurUnderwater * 100).ToString("F0");

        // The labels run in one ladder over the stored int: -1 OFF, 0 VERY_LOW, 1 LOW, 2 MEDIUM, 3
        // HIGH, 4 ULTRA. The value 4 has no enum name and is matched by number.
        waterPlanarMode = (WaterQualityMode)PlayerPrefs.GetInt(_WaterPlanarModeKey, 1);
        currentWaterPlanarMode = (int)waterPlanarMode;
        // Numbers outside -1 to 4 keep this ToString text, since no branch below replaces it.
        waterPlanarText.text = waterPlanarMode.ToString();
        if ((int)waterPlanarMode == 4)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_ULTRA");
        }
        if (waterPlanarMode == WaterQualityMode.Ultra)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_HIGH");
        }
        if (waterPlanarMode == WaterQualityMode.High)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_MEDIUM");
        }
        if (waterPlanarMode == WaterQualityMode.Medium)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_LOW");
        }
        if (waterPlanarMode == WaterQualityMode.Low)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_VERY_LOW");
        }
        if ((int)waterPlanarMode == -1)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }

        // Same ladder and fallback as the planar mode.
        waterSSRMode = (WaterQualityMode)PlayerPrefs.GetInt(_WaterSSRModeKey, 1);
        currentWaterSSRMode = (int)waterSSRMode;
        waterSSRText.text = waterSSRMode.ToString();
        if ((int)waterSSRMode == 4)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_ULTRA");
        }
        if (waterSSRMode == WaterQualityMode.Ultra)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_HIGH");
        }
        if (waterSSRMode == WaterQualityMode.High)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_MEDIUM");
        }
        if (waterSSRMode == WaterQualityMode.Medium)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_LOW");
        }
        if (waterSSRMode == WaterQualityMode.Low)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_VERY_LOW");
        }
        if ((int)waterSSRMode == -1)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }

        // The bool on the profile becomes 1 for on or 0 for off.
        shadowOnWater = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].shadowOnWater ? ShadowOnWater.On : ShadowOnWater.Off;
        currentShadowOnWater = (int)shadowOnWater;
        if (shadowOnWater == ShadowOnWater.Off)
        {
            shadowOnWaterText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (shadowOnWater == ShadowOnWater.On)
        {
            shadowOnWaterText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }


    }


    public void SetResolution(int arrow)
    {
        // Steps through the filtered list and wraps at both ends. The label shows the entry's own
        // refresh rate, and nothing changes on screen until Apply.
        currentSetsresolution += arrow;
        if (currentSetsresolution < 0)
        {
            currentSetsresolution = resolutions.Length - 1;
        }
        if (currentSetsresolution == resolutions.Length)
        {
            currentSetsresolution = 0;
        }
        resolutionText.text = resolutions[currentSetsresolution].width.ToString() + "x" + resolutions[currentSetsresolution].height.ToString() + " " + resolutions[currentSetsresolution].refreshRate.ToString() + " Hz";
        ApplyButton.SetActive(true);
        isGraphicsChanged = true;            
    }

    public void SetDisplayMode(int arrow)
    {
        // Only two modes exist; the > 1 check wraps like the == 2 checks in the other toggles.
        currentDisplayMode += arrow;
        if (currentDisplayMode < 0)
        {
            currentDisplayMode = 1;
        }
        if (currentDisplayMode > 1)
        {
            currentDisplayMode = 0;
        }
        displayMod = (DisplayMode)currentDisplayMode;
        if (displayMod == DisplayMode.Fullscreen)
        {
            displayModeText.text = LanguageManager.Instance.GetText("SETTINGS_FULLSCREEN");
        }
        if (displayMod == DisplayMode.Windowed)
        {
            displayModeText.text = LanguageManager.Instance.GetText("SETTINGS_WINDOWED");
        }

        ApplyButton.SetActive(true);
        isGraphicsChanged = true;
    }

    public void SetWaterSSR(int arrow)
    {
        // Wraps over -1 to 4: 4 + 1 becomes -1 and -1 - 1 becomes 4.
        currentWaterSSRMode += arrow;
        if (currentWaterSSRMode < -1)
        {
            currentWaterSSRMode = 4;
        }
        if (currentWaterSSRMode > 4)
        {
            currentWaterSSRMode = -1;
        }

        waterSSRMode = (WaterQualityMode)currentWaterSSRMode;
        if ((int)waterSSRMode == 4)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_ULTRA");
        }
        if (waterSSRMode == WaterQualityMode.Ultra)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_HIGH");
        }
        if (waterSSRMode == WaterQualityMode.High)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_MEDIUM");
        }
        if (waterSSRMode == WaterQualityMode.Medium)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_LOW");
        }
        if (waterSSRMode == WaterQualityMode.Low)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_VERY_LOW");
        }
        if ((int)waterSSRMode == -1)
        {
            waterSSRText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        // No group flag is set, because ApplySettings writes both water keys to PlayerPrefs on
        // every call.
        ApplyButton.SetActive(true);

    }

    public void SetWaterPlanar(int arrow)
    {
        // Same -1 to 4 wrap as the SSR mode.
        currentWaterPlanarMode += arrow;
        if (currentWaterPlanarMode < -1)
        {
            currentWaterPlanarMode = 4;
        }
        if (currentWaterPlanarMode > 4)
        {
            currentWaterPlanarMode = -1;
        }

        waterPlanarMode = (WaterQualityMode)currentWaterPlanarMode;
        if ((int)waterPlanarMode == 4)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_ULTRA");
        }
        if (waterPlanarMode == WaterQualityMode.Ultra)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_HIGH");
        }
        if (waterPlanarMode == WaterQualityMode.High)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_MEDIUM");
        }
        if (waterPlanarMode == WaterQualityMode.Medium)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_LOW");
        }
        if (waterPlanarMode == WaterQualityMode.Low)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_VERY_LOW");
        }
        if ((int)waterPlanarMode == -1)
        {
            waterPlanarText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        // As with SSR, the unconditional PlayerPrefs write in ApplySettings saves this value.
        ApplyButton.SetActive(true);

    }

    public void SetUnderwaterBlur()
    {
        // The post-processing block saves this value.
        blurUnderwaterText.text = (blurUnderwaterSlider.value * 100).ToString("F0");
        currentBlurUnderwater = blurUnderwaterSlider.value;
        if (currentBlurUnderwater != Singleton<SaveDataManager>.Instance.SettingsData.BlurUnderwaterSetting)
        {
            ApplyButton.SetActive(true);
            isGraphicsPostprocessingChanged = true;
        }
    }

    public void SetQualityMode(int arrow)
    {
        // Cycles 0 to 3: 3 + 1 becomes 0 and 0 - 1 becomes 3. The index goes to
        // QualitySettings.SetQualityLevel at Apply.
        currentQualityMode += arrow;
        if (currentQualityMode < 0)
        {
            currentQualityMode = 3;
        }
        if (currentQualityMode > 3)
        {
            currentQualityMode = 0;
        }
        qualityMode = (QualityMode)currentQualityMode;
        if (qualityMode == QualityMode.Low)
        {
            displayQualityText.text = LanguageManager.Instance.GetText("SETTINGS_LOW");
        }
        if (qualityMode == QualityMode.Medium)
        {
            displayQualityText.text = LanguageManager.Instance.GetText("SETTINGS_MEDIUM");
        }
        if (qualityMode == QualityMode.High)
        {
            displayQualityText.text = LanguageManager.Instance.GetText("SETTINGS_HIGH");
        }
        if (qualityMode == QualityMode.VeryHigh)
        {
            displayQualityText.text = LanguageManager.Instance.GetText("SETTINGS_ULTRA");
        }
        ApplyButton.SetActive(true);
        isGraphicsChanged = true;
    }

    public void SetTextureQualityMode(int arrow)
    {
        // Wraps 0 to 3 and becomes masterTextureLimit at Apply; for example, 2 (Medium) loads
        // textures at a quarter of their size per side.
        currentTextureQualityMode += arrow;
        if (currentTextureQualityMode > 3)
        {
            currentTextureQualityMode = 0;
        }
        if (currentTextureQualityMode < 0)
        {
            currentTextureQualityMode = 3;
        }

        textureQualityMode = (TextureQualityMode)currentTextureQualityMode;
        if (textureQualityMode == TextureQualityMode.Low)
        {
            displayTextureQualityText.text = LanguageManager.Instance.GetText("SETTINGS_LOW");
        }
        if (textureQualityMode == TextureQualityMode.Medium)
        {
            displayTextureQualityText.text = LanguageManager.Instance.GetText("SETTINGS_MEDIUM");
        }
        if (textureQualityMode == TextureQualityMode.High)
        {
            displayTextureQualityText.text = LanguageManager.Instance.GetText("SETTINGS_HIGH");
        }
        if (textureQualityMode == TextureQualityMode.Ultra)
        {
            displayTextureQualityText.text = LanguageManager.Instance.GetText("SETTINGS_ULTRA");
        }
        ApplyButton.SetActive(true);
        isGraphicsChanged = true;
    }

    public void SetVsyncMode(int arrow)
    {
        // The frame cap buttons react at once, but vSyncCount only changes at Apply.
        currentVsyncMode += arrow;
        if (currentVsyncMode < 0)
        {
            currentVsyncMode = 1;
        }
        if (currentVsyncMode == 2)
        {
            currentVsyncMode = 0;
        }
        vsyncMode = (VsyncMode)currentVsyncMode;
        if (vsyncMode == VsyncMode.Off)
        {
            displayVsyncText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
            MaxFpsButtons[0].interactable = true;
            MaxFpsButtons[1].interactable = true;
            MaxFpsButtonImage.color = Color.white;
        }
        if (vsyncMode == VsyncMode.On)
        {
            displayVsyncText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
            MaxFpsButtons[0].interactable = false;
            MaxFpsButtons[1].interactable = false;
            MaxFpsButtonImage.color = Color.grey;
        }
        ApplyButton.SetActive(true);
        isGraphicsChanged = true;
    }

    public void SetBlurMode(int arrow)
    {
        // The post-processing toggles from here on are saved through the post-processing block.
        currentBlurMode += arrow;
        if (currentBlurMode < 0)
        {
            currentBlurMode = 1;
        }
        if (currentBlurMode == 2)
        {
            currentBlurMode = 0;
        }
        blurMode = (BlurMode)currentBlurMode;
        if (blurMode == BlurMode.Off)
        {
            displayBlurText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (blurMode == BlurMode.On)
        {
            displayBlurText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        ApplyButton.SetActive(true);
        isGraphicsPostprocessingChanged = true;
    }

    public void SetBloomMode(int arrow)
    {
        // Bloom toggle; saved as IsBloomEnabled.
        currentBloomMode += arrow;
        if (currentBloomMode < 0)
        {
            currentBloomMode = 1;
        }
        if (currentBloomMode == 2)
        {
            currentBloomMode = 0;
        }
        bloomMode = (BloomMode)currentBloomMode;
        if (bloomMode == BloomMode.Off)
        {
            displayBloomText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (bloomMode == BloomMode.On)
        {
            displayBloomText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        ApplyButton.SetActive(true);
        isGraphicsPostprocessingChanged = true;
    }

    public void SetChromaticAbberationMode(int arrow)
    {
        // Chromatic aberration toggle; saved as IsChromaticAberrationEnabled.
        currentChromaticMode += arrow;
        if (currentChromaticMode < 0)
        {
            currentChromaticMode = 1;
        }
        if (currentChromaticMode == 2)
        {
            currentChromaticMode = 0;
        }
        chromaticMode = (ChromaticMode)currentChromaticMode;
        if (chromaticMode == ChromaticMode.Off)
        {
            displayChromaticText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (chromaticMode == ChromaticMode.On)
        {
            displayChromaticText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        ApplyButton.SetActive(true);
        isGraphicsPostprocessingChanged = true;
    }

    public void SetAntiAliasingMode(int arrow)
    {
        // Four modes: 3 + 1 becomes 0 and 0 - 1 becomes 3. The label is the enum name except for
        // Off.
        currentAaMode += arrow;
        if (currentAaMode < 0)
        {
            currentAaMode = 3;
        }
        if (currentAaMode == 4)
        {
            currentAaMode = 0;
        }
        aaMode = (AAMode)currentAaMode;
        displayAaText.text = (int)aaMode == 0 ? LanguageManager.Instance.GetText("SETTINGS_OFF") : aaMode.ToString();


        ApplyButton.SetActive(true);
        isGraphicsPostprocessingChanged = true;
    }

    public void SetAmbientOculssionMode(int arrow)
    {
        // Ambient occlusion toggle; saved as IsAmbientOcclusionEnabled.
        currentAoMode += arrow;
        if (currentAoMode < 0)
        {
            currentAoMode = 1;
        }
        if (currentAoMode == 2)
        {
            currentAoMode = 0;
        }
        aoMode = (AOMode)currentAoMode;
        if (aoMode == AOMode.Off)
        {
            displayAoText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (aoMode == AOMode.On)
        {
            displayAoText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        ApplyButton.SetActive(true);
        isGraphicsPostprocessingChanged = true;
    }

    public void SetUnitWeight(int arrow)
    {
        // Weight unit toggle between Kg and Lb; saved through the display block.
        currentunitWeight += arrow;
        if (currentunitWeight < 0)
        {
            currentunitWeight = 1;
        }
        if (currentunitWeight == 2)
        {
            currentunitWeight = 0;
        }
        unitWeight = (UnitWeight)currentunitWeight;
        if (unitWeight == UnitWeight.Kg)
        {
            unitWeightText.text = LanguageManager.Instance.GetText("SETTINGS_KG");
        }
        if (unitWeight == UnitWeight.Lb)
        {
            unitWeightText.text = LanguageManager.Instance.GetText("SETTINGS_LB");
        }
        ApplyButton.SetActive(true);
        isDisplayChanged = true;
    }

    public void SetUnitLength(int arrow)
    {
        // Three values wrap: 2 + 1 becomes 0 and 0 - 1 becomes 2.
        currentunitLength += arrow;
        if (currentunitLength < 0)
        {
            currentunitLength = 2;
        }
        if (currentunitLength == 3)
        {
            currentunitLength = 0;
        }
        unitLength = (UnitLength)currentunitLength;
        if (unitLength == UnitLength.cm)
        {
            unitLengthText.text = LanguageManager.Instance.GetText("SETTINGS_CM");
        }
        if (unitLength == UnitLength.cals)
        {
            unitLengthText.text = LanguageManager.Instance.GetText("SETTINGS_INCHES");
        }
        if (unitLength == UnitLength.foots)
        {
            unitLengthText.text = LanguageManager.Instance.GetText("SETTINGS_FOOTS");
        }
        ApplyButton.SetActive(true);
        // This also sets the post-processing flag, so Apply reruns that block with its current
        // fields.
        isGraphicsPostprocessingChanged = true;
        isDisplayChanged = true;
    }

    public void SetTimeZone(int arrow)
    {
        // Toggles between the 24-hour and 12-hour conventions.
        currenttimeZone += arrow;
        if (currenttimeZone < 0)
        {
            currenttimeZone = 1;
        }
        if (currenttimeZone == 2)
        {
            currenttimeZone = 0;
        }
        timeZone = (TimeZone)currenttimeZone;
        if (timeZone == TimeZone._24)
        {
            timeZoneText.text = LanguageManager.Instance.GetText("SETTINGS_24");
        }
        if (timeZone == TimeZone._12)
        {
            timeZoneText.text = LanguageManager.Instance.GetText("SETTINGS_12");
        }
        ApplyButton.SetActive(true);
        isDisplayChanged = true;
    }

    public void SetUnitTemperature(int arrow)
    {
        // Three units wrap like length: 2 + 1 becomes 0 and 0 - 1 becomes 2.
        currentunitTemperature += arrow;
        if (currentunitTemperature < 0)
        {
            currentunitTemperature = 2;
        }
        if (currentunitTemperature == 3)
        {
            currentunitTemperature = 0;
        }
        temperature = (TemperatureUnit)currentunitTemperature;
        if (temperature == TemperatureUnit.C)
        {
            temperatureUnitText.text = "C";
        }
        if (temperature == TemperatureUnit.F)
        {
            temperatureUnitText.text = "F";
        }
        if (temperature == TemperatureUnit.K)
        {
            temperatureUnitText.text = "K";
        }
        ApplyButton.SetActive(true);
        isDisplayChanged = true;
    }

    public void SetLightShaft(int arrow)
    {
        // Light shaft toggle; saved through the display block.
        currentlightShafts += arrow;
        if (currentlightShafts < 0)
        {
            currentlightShafts = 1;
        }
        if (currentlightShafts == 2)
        {
            currentlightShafts = 0;
        }
        Debug.Log(currentlightShafts);
        lightShafts = (LightShafts)currentlightShafts;
        if (lightShafts == LightShafts.On)
        {
            displayLightShaftsText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        if (lightShafts == LightShafts.Off)
        {
            displayLightShaftsText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        ApplyButton.SetActive(true);
        isDisplayChanged = true;
    }

    public void SetShadowOnWater(int arrow)
    {
        // Graphics flag: Apply writes this into the player profile in the graphics block.
        currentShadowOnWater += arrow;
        if (currentShadowOnWater < 0)
        {
            currentShadowOnWater = 1;
        }
        if (currentShadowOnWater == 2)
        {
            currentShadowOnWater = 0;
        }
        shadowOnWater = (ShadowOnWater)currentShadowOnWater;
        if (shadowOnWater == ShadowOnWater.On)
        {
            shadowOnWaterText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        if (shadowOnWater == ShadowOnWater.Off)
        {
            shadowOnWaterText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        ApplyButton.SetActive(true);
        isGraphicsChanged = true;
    }

    public void SetWaterReflection(int arrow)
    {
    }

    public void SetLineIndicator(int arrow)
    {
        // Line indicator toggle; saved as IsLineIndicatorEnabledOnRealistic.
        currentRealisticLineIndicator += arrow;
        if (currentRealisticLineIndicator < 0)
        {
            currentRealisticLineIndicator = 1;
        }
        if (currentRealisticLineIndicator == 2)
        {
            currentRealisticLineIndicator = 0;
        }

        realisticLineIndicator = (RealisticLineIndicator)currentRealisticLineIndicator;
        if (realisticLineIndicator == RealisticLineIndicator.On)
        {
            RealisticLineIndicatorText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        if (realisticLineIndicator == RealisticLineIndicator.Off)
        {
            RealisticLineIndicatorText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        ApplyButton.SetActive(true);
        isDisplayChanged = true;
    }

    public void SetHideChat(int arrow)
    {
        // Chat toggle; index 1 is saved as IsChatEnabled true.
        currentHideChat += arrow;
        if (currentHideChat < 0)
        {
            currentHideChat = 1;
        }
        if (currentHideChat == 2)
        {
            currentHideChat = 0;
        }

        hideChat = (HideChat)currentHideChat;
        if (hideChat == HideChat.On)
        {
            hideChatText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        if (hideChat == HideChat.Off)
        {
            hideChatText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        ApplyButton.SetActive(true);
        isDisplayChanged = true;
    }

    //<summary>
    //set max fps
    //<summary>
    public void SetMaxFps(int arrow)
    {
        // Wraps over the profile's MaxFps array, with index 0 meaning no cap. With {0, 30, 60,
        // 120}: 3 + 1 becomes 0 with target -1, 0 - 1 becomes 3 with target 120, and 1 gives 30.
        currentMaxFPSIndex += arrow;

        if (currentMaxFPSIndex >= 0)
        {
            if (currentMaxFPSIndex > GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps.Length - 1)
            {
                currentMaxFPSIndex = 0;
                targetMaxFPS = -1;
            }
            else
            {
                targetMaxFPS = currentMaxFPSIndex >= 1 ? GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps[currentMaxFPSIndex] : -1;
            }
        }
        else
        {
            // Stepping below 0 jumps to the last entry and uses its value as the cap.
            currentMaxFPSIndex = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps.Length - 1;
            targetMaxFPS = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps[currentMaxFPSIndex];
        }


        // The label prints MaxFps at the index, even at 0, where the cap actually used is -1.
        displayMaxFps.text = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].MaxFps[currentMaxFPSIndex].ToString();
        ApplyButton.SetActive(true);
        // The cap reaches Application.targetFrameRate in the graphics block, and only when vsync
        // is off.
        isGraphicsChanged = true;
    }

    //<summary>
    //set mesh/subdivision detail
    //<summary>
    public static event Action<int> OnSetMeshDetail;

    public void SetResidenceMusicMode(int arrow)
    {
        // Residence music toggle with the same two-value wrap.
        currentResidenceMusicMode += arrow;
        if (currentResidenceMusicMode < 0)
        {
            currentResidenceMusicMode = 1;
        }
        if (currentResidenceMusicMode == 2)
        {
            currentResidenceMusicMode = 0;
        }
        residenceMusic = (ResidenceMusic)currentResidenceMusicMode;
        if (residenceMusic == ResidenceMusic.Off)
        {
            displayResidenceMusicText.text = LanguageManager.Instance.GetText("SETTINGS_OFF");
        }
        if (residenceMusic == ResidenceMusic.On)
        {
            displayResidenceMusicText.text = LanguageManager.Instance.GetText("SETTINGS_ON");
        }
        ApplyButton.SetActive(true);
        // Sounds flag: Apply saves IsResidenceMusicEnabled and mutes or unmutes the group.
        isSoundsChanged = true;
    }

    /// <summary>
    /// Static events, so listeners can subscribe without a reference to the menu. A static event
    /// holds its handlers' targets, so subscribers keep receiving them across menu instances until
    /// they unsubscribe.
    /// </summary>
    public static event Action<int> OnSetWavesDetail;
    public static event Action<int> OnSetDynamicWaves;
    public static event Action<int> OnSetReflectionsLevel;
    public static event Action<int> OnSetVolumetricLighting;
    public static event Action<int> OnSetCausticLevel;

    /// <summary>
    /// if set to true then reflections are enabled for environment 
    /// </summary>
    public static event Action<bool> OnSetReflection;

    //<summary>
    //Setting mesh detail
    //<summary>
    public void SetMeshDetail(int value)
    {
        // Clamps instead of wrapping: 3 + 1 stays 3 and 0 - 1 stays 0.
        currentMeshDetail = Mathf.Clamp(currentMeshDetail + value, 0, 3);
        SettingChanged(currentMeshDetail, _MeshDetailText);
        // The event fires at once with the new level, whether or not Apply is pressed later.
        OnSetMeshDetail?.Invoke(currentMeshDetail);
    }

    //<summary>
    //Setting waves detail
    //<summary>
    public void SetWavesDetail(int value)
    {
        // Same clamp, label and immediate event as mesh detail.
        currentWaveDetail = Mathf.Clamp(currentWaveDetail + value, 0, 3);
        SettingChanged(currentWaveDetail, _WaveDetailText);
        OnSetWavesDetail?.Invoke(currentWaveDetail);
    }

    //<summary>
    //Setting dynamic waves detail
    //<summary>
    public void SetDynamicWavesDetail(int value)
    {
        // Dynamic waves level, clamped to 0 to 3 and sent at once.
        currentDynamicWavesDetail = Mathf.Clamp(currentDynamicWavesDetail + value, 0, 3);
        SettingChanged(currentDynamicWavesDetail, _DynamicWavesDetail);
        OnSetDynamicWaves?.Invoke(currentDynamicWavesDetail);
    }

    //<summary>
    //Setting reflections level
    //<summary>
    public void SetReflectionsLevel(int value)
    {
        // Reflections level, clamped to 0 to 3 and sent at once.
        currentReflectionsLevel = Mathf.Clamp(currentReflectionsLevel + value, 0, 3);
        SettingChanged(currentReflectionsLevel, _ReflectionDetailText);
        OnSetReflectionsLevel?.Invoke(currentReflectionsLevel);
    }

    //<summary>
    //Setting volumetric lighting quality
    //<summary>
    public void SetVolumetricLighting(int value)
    {
        // Volumetric lighting level, clamped to 0 to 3 and sent at once.
        currentWaterVolumetricLighting = Mathf.Clamp(currentWaterVolumetricLighting + value, 0, 3);
        SettingChanged(currentWaterVolumetricLighting, _VolumetricLightingText);
        OnSetVolumetricLighting?.Invoke(currentWaterVolumetricLighting);
    }

    //<summary>
    //Setting caustic lighting quality
    //<summary>
    public void SetCaustic(int value)
    {
        // Caustic level, clamped to 0 to 3 and sent at once.
        currentCausticLevel = Mathf.Clamp(currentCausticLevel + value, 0, 3);
        SettingChanged(currentCausticLevel, _CausticLightingText);
        OnSetCausticLevel?.Invoke(currentCausticLevel);
    }

    // to change text
    private void SettingChanged(int qualityMode, Text textMesh)
    {
        // Maps levels 0 to 3 to the Low, Medium, High and Ultra labels through QualityMode's
        // numbers. It then shows Apply and sets the graphics flag, so the next Apply reruns the
        // graphics block.
        if (qualityMode == (int)QualityMode.Low)
        {
            textMesh.text = LanguageManager.Instance.GetText("SETTINGS_LOW");
        }
        if (qualityMode == (int)QualityMode.Medium)
        {
            textMesh.text = LanguageManager.Instance.GetText("SETTINGS_MEDIUM");
        }
        if (qualityMode == (int)QualityMode.High)
        {
            textMesh.text = LanguageManager.Instance.GetText("SETTINGS_HIGH");
        }
        if (qualityMode == (int)QualityMode.VeryHigh)
        {
            textMesh.text = LanguageManager.Instance.GetText("SETTINGS_ULTRA");
        }
        ApplyButton.SetActive(true);
        isGraphicsChanged = true;
    }

    //<summary>
    //Save settings                               Save settings                             Save settings
    //<summary>
    public static event Action OnSettingApply;

    /// <summary>
    /// Both water modes go to PlayerPrefs first, on every call and with no flag. The five flagged
    /// blocks and the language block follow, each writing its pending fields, calling its hook when
    /// a game scene exists and clearing its flag. OnSettingApply is raised after all writes.
    /// </summary>
    public void ApplySettings() // save
    {
        //save current player data index
        int saveindex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        //save water quality modes
        PlayerPrefs.SetInt(_WaterPlanarModeKey, currentWaterPlanarMode);
        PlayerPrefs.SetInt(_WaterSSRModeKey, currentWaterSSRMode);

        //Display 
        if (isDisplayChanged)
        {
            //savings to player data
            Singleton<SaveDataManager>.Instance.SettingsData.FOVValue = currentFov;
            // Fog and the remaining display values are copied from their pending fields.
            Singleton<SaveDataManager>.Instance.SettingsData.FogIntensityValue = currentintesityFog;
            // The controls block may overwrite this value from the slider later in the same Apply.
            Singleton<SaveDataManager>.Instance.SettingsData.GamepadCursorSensitivityValue = currentCursorSensitivity;
            Singleton<SaveDataManager>.Instance.SettingsData.IsFishCursorEnabled = currentFishCursorMode == 1;
            Singleton<SaveDataManager>.Instance.SettingsData.IsLightShaftEnabled = currentlightShafts == 1;
            Singleton<SaveDataManager>.Instance.SettingsData.IsLineIndicatorEnabledOnRealistic = currentRealisticLineIndicator == 1;
            Singleton<SaveDataManager>.Instance.SettingsData.IsChatEnabled = currentHideChat == 1;

            Singleton<SaveDataManager>.Instance.SettingsData.TimeConventionIndex = currenttimeZone;
            Singleton<SaveDataManager>.Instance.SettingsData.LengthUnitIndex = currentunitLength;
            Singleton<SaveDataManager>.Instance.SettingsData.WeightUnitIndex = currentunitWeight;
            Singleton<SaveDataManager>.Instance.SettingsData.TemperatureUnitIndex = currentunitTemperature;
            Singleton<SaveDataManager>.Instance.SettingsData.FloatSizeValue = currentfloatScale;

            //call function
            if (FScriptsHandler.Instance != null)
            {
                // The hooks are skipped when FScriptsHandler has no instance, so only SettingsData
                // changes then.
                FScriptsHandler.Instance.AffectDisplaySetting();
            }
            //mark as false
            isDisplayChanged = false;
        }

        //Controls 
        if (isControlsChanged)
        {
            //savings to player data
            Singleton<SaveDataManager>.Instance.SettingsData.MouseSensitivityValue = mouseSensitivity.value;
            // The controls block saves the slider values directly rather than the pending fields.
            Singleton<SaveDataManager>.Instance.SettingsData.GamepadCursorSensitivityValue = cursorSensitivity.value;
            // The hand setup goes to the profile at the index cached at the top of Apply.
            GameManager.Instance._playerData.Player[saveindex].controllerSetup = currentcontrollerSetup;
            Singleton<SaveDataManager>.Instance.SettingsData.IsMouseYInverted = currentInvertMouse == 1;
            Singleton<SaveDataManager>.Instance.SettingsData.IsMouseXInverted = currentInvertMouseX == 1;
            Singleton<SaveDataManager>.Instance.SettingsData.IsSmoothCameraEnabled = currentsmooothcamera == 1;
            Singleton<SaveDataManager>.Instance.SettingsData.IsControllerVibrationEnabled = currentcontrollerVibration == 1;
            //call function 
            if (FScriptsHandler.Instance != null)
            {
                FScriptsHandler.Instance.AffectControlsSetting();
            }
            //mark as false
            isControlsChanged = false;
        }

        //Graphic 
        if (isGraphicsChanged)
        {
            //Display FullScreen State
            bool setFullScreen = displayMod == DisplayMode.Fullscreen;

            //Set Resolution
            Screen.SetResolution(resolutions[currentSetsresolution].width, resolutions[currentSetsresolution].height, setFullScreen, resolutions[currentSetsresolution].refreshRate);
            // Remembered so that GetGraphicStartsSettings can look for this rate when the page
            // next opens.
            GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].LastChoosenRefreshRate = resolutions[currentSetsresolution].refreshRate;

            //Set Quality Level
            QualitySettings.SetQualityLevel(currentQualityMode);

            ////set Texture Quality Level
            QualitySettings.masterTextureLimit = currentTextureQualityMode;

            //Set Vsync
            QualitySettings.vSyncCount = currentVsyncMode;
            // vSyncCount and masterTextureLimit are set after SetQualityLevel because a quality
            // level carries its own VSync and texture settings, which switching levels would put
            // in their place. The frame cap is applied only with vsync off.
            if (currentVsyncMode == 0)
                Application.targetFrameRate = targetMaxFPS;

            //set shadow on water
            GameManager.Instance._playerData.Player[saveindex].shadowOnWater = currentShadowOnWater == 1;

            //save to SaveData
            Singleton<SaveDataManager>.Instance.SettingsData.TextureQualityModeIndex = currentTextureQualityMode;
            // The texture index, vsync state, shadow distance and frame cap index are saved after
            // they have been applied.
            Singleton<SaveDataManager>.Instance.SettingsData.IsVSyncEnabled = currentVsyncMode == 1;
            Singleton<SaveDataManager>.Instance.SettingsData.ShadowDistanceValue = currentShadowDistance;
            // Start and the graphics loader rebuild targetMaxFPS from this saved index.
            Singleton<SaveDataManager>.Instance.SettingsData.MaxFpsIndex = currentMaxFPSIndex;

            //call function 
            if (FScriptsHandler.Instance != null)
            {
                FScriptsHandler.Instance.AffectGraphicsSetting();
            }
            //mark as false
            isGraphicsChanged = false;
        }

        if (isGraphicsPostprocessingChanged)
        {
            //save to SaveData
            Singleton<SaveDataManager>.Instance.SettingsData.IsBlurEnabled = currentBlurMode == 1;
            Singleton<SaveDataManager>.Instance.SettingsData.BlurUnderwaterSetting = currentBlurUnderwater;
            Singleton<SaveDataManager>.Instance.SettingsData.IsBloomEnabled = currentBloomMode == 1;
            Singleton<SaveDataManager>.Instance.SettingsData.IsChromaticAberrationEnabled = currentChromaticMode == 1;
            // Negative indices are stored as 0.
            Singleton<SaveDataManager>.Instance.SettingsData.AntiAliasingModeIndex = currentAaMode > 0 ? currentAaMode : 0;


            Singleton<SaveDataManager>.Instance.SettingsData.IsAmbientOcclusionEnabled = currentAoMode == 1;
            //call function 
            if (FScriptsHandler.Instance != null)
            {
                FScriptsHandler.Instance.AffectPostProccesingFromSettings();
            }

            //mark as false
            isGraphicsPostprocessingChanged = false;
        }

        //Language
        if (isLanguageChanged)
        {
            // The language is only switched here. The chosen index is also written to PlayerPrefs
            // under IsSetLanguageManual.
            LanguageManager.Instance.SetLanguage(currentLanguageIndex);
            PlayerPrefs.SetInt("IsSetLanguageManual", currentLanguageIndex);
            isLanguageChanged = false;
        }

        //Sounds
        if (isSoundsChanged)
        {
            //affect these settings 
            Singleton<SaveDataManager>.Instance.SettingsData.MasterVolume = currentSoundsVolume;
            // Master volume is saved here together with the residence music choice, which then
            // mutes or unmutes its MasterAudio group.
            Singleton<SaveDataManager>.Instance.SettingsData.IsResidenceMusicEnabled = currentResidenceMusicMode == 1;
            if (Singleton<SaveDataManager>.Instance.SettingsData.IsResidenceMusicEnabled)
            {
                DarkTonic.MasterAudio.MasterAudio.UnmuteGroup("mississippi_catfish_loop", true);
            }
            else
            {
                DarkTonic.MasterAudio.MasterAudio.MuteGroup("mississippi_catfish_loop", true);
            }
            isSoundsChanged = false;
        }

        //send OnSettingApply 
        OnSettingApply?.Invoke();

        // Nothing is pending after Apply, so the button stays hidden until the next change.
        ApplyButton.SetActive(false);
    }

    private void OnDestroy()
    {
        // Saves Rewired's user data whenever the menu is destroyed, whether or not Apply was
        // pressed.
        ReInput.userDataStore.Save();
        Debug.Log("exit settings: " + isSoundsChanged);
        // MasterVolume reaches SettingsData only here and in Apply. The other groups were already
        // stored by their setters, so music, FX and underwater are rewritten here with the values
        // they already hold.
        if (isSoundsChanged)
        {
            Singleton<SaveDataManager>.Instance.SettingsData.MasterVolume = currentSoundsVolume;
            Singleton<SaveDataManager>.Instance.SettingsData.MusicVolume = currentMusicVolume;
            Singleton<SaveDataManager>.Instance.SettingsData.FXVolume = currentFxSoundsVolume;
            Singleton<SaveDataManager>.Instance.SettingsData.UnderwaterVolume = currentUnderwaterSoundsVolume;
        }

    }

}
