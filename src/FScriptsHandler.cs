/*
 * Scene-wide hub: the first instance to wake becomes the static Instance, and it caches the
 * scene's main managers, found by type, so other scripts can reach them through it. Awake also
 * mutes the global audio listener and sets FX volume on plain audio sources. Update first waits
 * for the additive "WelcomeMap" scene load to be requested, and only after that moves
 * PlayerTransformPoint with the player and counts time. FixedUpdate advances Spend_time quest
 * progress and counts down the time boosts in the current player data. The Affect* methods copy
 * saved settings from SaveDataManager onto the camera, controls, quality settings, water and
 * post-processing, and they use the references that PutScripts caches.
 */
using System.Collections.Generic;
using System.Linq;
using BeautifyEffect;
using DarkTonic.MasterAudio;
using OLDCODE;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

public class FScriptsHandler : MonoBehaviour {
    //wszystki skrypty potrzebne solo podstawowe skrypty umieszczone sa tu tylko referencje chodzi o latwe dostanie sie w kodzie skryptow
    private static FScriptsHandler instance;

    [HideInInspector]
    public Canvas m_Canvas;

    [HideInInspector]
    public InputManager m_InputManager;

    /// <summary>
    /// Not hidden in the inspector, so it can be assigned there; PutScripts only searches for an
    /// FPlayer when this is left unassigned.
    /// </summary>
    public FPlayer m_PlayerMain;

    [HideInInspector]
    public InteractionControl m_InteractionControl;

    [HideInInspector]
    public CanvasManager m_CanvasManager;

    [HideInInspector]
    public InventoryManager m_InventoryManager;

    [HideInInspector]
    public SceneSettings m_SceneSettings;
    
    [FormerlySerializedAs("m_WeatherController"), HideInInspector]
    public GameWeatherManager mGameWeatherController;

    [HideInInspector]
    public HudManager m_HudManager;

    [HideInInspector]
    public PlayerManager playerManager;

    [HideInInspector]
    public QuickMenu m_QuickMenu;

    [HideInInspector]
    public ChatManager m_chatManager;

    public static FScriptsHandler Instance => instance;

    private FFishSystem m_fishSystem;

    [Tooltip("Underwater camera prefab")]
    public GameObject underWaterCameraPrefab;

    [Tooltip("Postac z ryba na rekach prefab")]
    public GameObject[] fishAnglerViewPrefab;

    public GameObject ChwytakPrefab;

    public GameObject fishCatchPanel;

    public GameObject boatUIPanelPrefab;

    public GameObject[] waterFishSplash;

    public AudioClip[] fishBubbleSound;

    /// <summary>
    /// Filled once in PutScripts, so AudioSources created later are never adjusted by
    /// AffectSoundVolume; entries destroyed since then are skipped by its null check.
    /// </summary>
    private readonly List<AudioSource> allAudioSources = new List<AudioSource>();

    public GameObject debugText;

    /// <summary>
    /// Moved every frame in Update to the player body, or to the underwater camera when the main
    /// camera is off.
    /// </summary>
    public Transform PlayerTransformPoint;
    public GameObject nearThrowTargetPrefab;
    private UltimateWater.Water water;
    /// <summary>
    /// Snapshot of the scene water's own reflection mask, taken at startup so AffectGraphicsSetting
    /// can restore it after turning reflections off.
    /// </summary>
    private LayerMask WaterReflactionMask;
    /// <summary>
    /// Not assigned in this class, so it keeps its default value of 0, a mask with no layers;
    /// assigning it turns planar reflections off.
    /// </summary>
    private LayerMask WaterReflactionNothingMask;
    public GameObject FreeCameraPrefab;
    public GameObject lornetkaMaskPrefab;

    /// <summary>
    /// Runs before any Start in the scene, so the cached references are ready when other scripts
    /// start.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
        }
        // Mutes all audio globally; nothing in this class raises the listener volume again.
        AudioListener.volume = 0f;
        
        PutScripts();

    }

    //wystarczy dla sceny game tylko
    private void PutScripts() {
        m_chatManager = FindObjectOfType<ChatManager>();
        m_InputManager = FindObjectOfType<InputManager>();

        // The cast to object skips Unity's overloaded null check, so a reference to a destroyed
        // FPlayer still counts as assigned. Only a field that was never set triggers the search.
        if ((object)m_PlayerMain == null) m_PlayerMain = FindObjectOfType<FPlayer>();
        // Needs an active GameObject named exactly "Canvas". Without one, GetComponent runs on
        // null and throws, and the rest of PutScripts is skipped.
        m_Canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        m_CanvasManager = FindObjectOfType<CanvasManager>();
        m_InventoryManager = FindObjectOfType<InventoryManager>();
        m_SceneSettings = FindObjectOfType<SceneSettings>();
        mGameWeatherController = FindObjectOfType<GameWeatherManager>();
        m_HudManager = FindObjectOfType<HudManager>();
        playerManager = FindObjectOfType<PlayerManager>();
        m_QuickMenu = FindObjectOfType<QuickMenu>();
        m_fishSystem = FindObjectOfType<FFishSystem>();
        water = FindObjectOfType<UltimateWater.Water>();

        // False when the scene has no water. The mask then keeps its default value, and
        // AffectGraphicsSetting skips the water block.
        if(water)
            WaterReflactionMask = water.PlanarReflection.ReflectionMask;

        //sprawdza ustawienia  i je nanosi
        allAudioSources.AddRange(FindObjectsOfType<AudioSource>());

        // Reads m_SceneSettings.sceneID, so a scene without SceneSettings throws here.
        AffectSoundVolume();
    }

    /// <summary>
    /// While true, Update does nothing but call ShowHideAddetiveEmptyScene. Only that method clears
    /// it, once it requests the WelcomeMap load.
    /// </summary>
    public bool showLoadShadersMask = true;

    void Start() {
        showLoadShadersMask = true;
        var currentIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        // The eagle eyes cooldown starts from zero every time this scene starts.
        GameManager.Instance._playerData.eagleEyesCoolDown = 0f;
        Singleton<SaveDataManager>.Instance.ResetRodStatuses();
    }

    void Update() {
        // If addectiveSceneLoaded already equals "WelcomeMap", the flag is never cleared and every
        // frame ends here.
        if (showLoadShadersMask) {
            ShowHideAddetiveEmptyScene();
            return;
        }

        // Unity's implicit bool also treats destroyed objects as false. If neither camera is
        // usable, the point keeps its last position.
        if (m_PlayerMain && m_PlayerMain.m_Camera && m_PlayerMain.m_Camera.enabled) {
            PlayerTransformPoint.position = m_PlayerMain.transform.position;
        }
        else if (m_PlayerMain && m_PlayerMain.underWaterCamera != null) {
            PlayerTransformPoint.position = m_PlayerMain.underWaterCamera.transform.position;
        }
        // Uses unscaled time, so it keeps counting when Time.timeScale is 0, but only after the
        // load phase.
        locationSpendTimer += Time.unscaledDeltaTime;
    }


    /// <summary>
    /// Time.deltaTime inside FixedUpdate returns the fixed step. A boost with 0.01 left and a 0.02
    /// step ends at -0.01, and then the &gt;0 checks stop it.
    /// </summary>
    private void FixedUpdate() {
        AddTimeToQuest();

        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp > 0)
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp -= Time.deltaTime;
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash > 0)
        {
            Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Scene 8 is skipped because it sets its volume elsewhere. Sources routed to a mixer group, or
    /// placed under a MasterAudio object, are also left alone, since their volume is controlled
    /// there.
    /// </summary>
    public void AffectSoundVolume() {
        if (m_SceneSettings.sceneID == 8) return; //w associon game jest osobna funkcja zajmujaca sie glosnoscia

        List<AudioSource> newList = new List<AudioSource>();

        foreach (AudioSource element in allAudioSources) {
            if (element != null) {
                var outputgroup = element.outputAudioMixerGroup != null;
                bool parententSoundGroup = element.GetComponentInParent<MasterAudio>() != null;

                if (!outputgroup && !parententSoundGroup) {
                    newList.Add(element);
                }
            }
        }

        // FXVolume is scaled by 0.1, so a saved value of 7 sets each remaining source to volume
        // 0.7, and 10 gives full volume.
        newList.ForEach(element => element.volume = Singleton<SaveDataManager>.Instance.SettingsData.FXVolume * 0.1f);
    }

    /// <summary>
    /// Creates the tournament panel under the canvas only in tournament scenes and only once,
    /// because currentTournamentPlay stays set after the first instantiation.
    /// </summary>
    private void ShowHideAddetiveEmptyScene() {
        
        if (TournamentManager.Instance && GameManager.Instance.currentSceneLoadedType == GameManager.SceneLoadedType.Tournament && !currentTournamentPlay) {
            currentTournamentPlay = Instantiate(TournamentManager.Instance.TournamentPlayPanelPrefab, m_Canvas.transform).GetComponent<TournamentPlay>();
        }

        // The load is requested only when another additive scene is recorded. Clearing the flag at
        // that point ends the mask phase in Update.
        if (GameManager.Instance.addectiveSceneLoaded != "WelcomeMap") {
            GameManager.Instance.LoadAddectiveScene("WelcomeMap");
            showLoadShadersMask = false;
            return;
        }
    }

    /// <summary>
    /// One saved sensitivity value drives both axes, on the mouse look and on the player. Hand mode
    /// comes from the current profile entry in the Player list, not from SettingsData.
    /// </summary>
    public void AffectControlsSetting() {
        m_PlayerMain.firstPersonController.m_MouseLook.XSensitivity = Singleton<SaveDataManager>.Instance.SettingsData.MouseSensitivityValue;
        m_PlayerMain.firstPersonController.m_MouseLook.YSensitivity = Singleton<SaveDataManager>.Instance.SettingsData.MouseSensitivityValue;
        m_PlayerMain.firstPersonController.m_MouseLook.invertMouseY = Singleton<SaveDataManager>.Instance.SettingsData.IsMouseYInverted;
        m_PlayerMain.firstPersonController.m_MouseLook.invertMouseX = Singleton<SaveDataManager>.Instance.SettingsData.IsMouseXInverted;

        m_PlayerMain.firstPersonController.m_MouseLook.ControllerHandMode = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].controllerSetup;
        m_PlayerMain.MouseSensitivityX = Singleton<SaveDataManager>.Instance.SettingsData.MouseSensitivityValue;
        m_PlayerMain.MouseSensitivityY = Singleton<SaveDataManager>.Instance.SettingsData.MouseSensitivityValue;

        //save data settings ich tu nie zmieniamy bo ich tu nie ma , zajmuje sie tym ui (UperSettings skrypt bezp[osrednio) 
    }

    /// <summary>
    /// The FOV goes to the live camera and to lastCameraFov. EagleEyes is searched for on each
    /// call, and its startCameraFov is updated so it returns to the new FOV.
    /// </summary>
    public void AffectDisplaySetting() {
        m_PlayerMain.m_Camera.fieldOfView = Singleton<SaveDataManager>.Instance.SettingsData.FOVValue;
        m_PlayerMain.lastCameraFov = Singleton<SaveDataManager>.Instance.SettingsData.FOVValue;
        m_PlayerMain.m_Camera.GetComponent<Crepuscular>().enabled = Singleton<SaveDataManager>.Instance.SettingsData.IsLightShaftEnabled;

        EagleEyes eagleEye = FindObjectOfType<EagleEyes>();
        if (eagleEye) {
            eagleEye.startCameraFov = Singleton<SaveDataManager>.Instance.SettingsData.FOVValue;
        }
    }

    public void AffectGraphicsSetting() {
        //rozdzielczosc zajmuje sie skrypt bezposrednio scena ui
        //zajmuje sie tym ui (UperSettings skrypt bezp[osrednio)

        QualitySettings.masterTextureLimit = Singleton<SaveDataManager>.Instance.SettingsData.TextureQualityModeIndex;
        // masterTextureLimit 0 keeps full-size textures, and each step up halves them. vSyncCount
        // 1 syncs every vertical blank, and 0 turns sync off.
        QualitySettings.vSyncCount = Singleton<SaveDataManager>.Instance.SettingsData.IsVSyncEnabled ? 1 : 0;
        QualitySettings.shadowDistance = Singleton<SaveDataManager>.Instance.SettingsData.ShadowDistanceValue;

        if (water) {
            if (!Singleton<SaveDataManager>.Instance.SettingsData.IsWaterReflectionEnabled) {
                // Swapping masks rather than disabling the component keeps the water object
                // intact; the saved startup mask brings reflections back.
                water.PlanarReflection.ReflectionMask = WaterReflactionNothingMask;
                Debug.Log("Water reflaction Off");
            }
            else {
                water.PlanarReflection.ReflectionMask = WaterReflactionMask;
                Debug.Log("Water reflaction On");
            }

            // Shadows on water are stored per player profile, not in SettingsData.
            water.PlanarReflection.RenderShadows = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].shadowOnWater;
        }
    }

    /// <summary>
    /// Returns early on scenes without a tagged post-processing object or a PostProcessVolume on
    /// it. Each effect is toggled only if the profile contains it.
    /// </summary>
    public void AffectPostProccesingFromSettings() {
        var postObject = GameObject.FindGameObjectWithTag("ScenePostProcessing");

        if (postObject == null) return; //nie wszedzie jest w game scene post process (arena)

        if (!postObject.TryGetComponent(out PostProcessVolume postVolume)) return;

        if (postVolume.profile.TryGetSettings(out DepthOfField dof)) {
            dof.active = (Singleton<SaveDataManager>.Instance.SettingsData.IsBlurEnabled);
        }


        if (postVolume.profile.TryGetSettings(out Bloom bloom)) {
            bloom.active = (Singleton<SaveDataManager>.Instance.SettingsData.IsBloomEnabled);
        }

        if (postVolume.profile.TryGetSettings(out ChromaticAberration chr)) {
            chr.active = (Singleton<SaveDataManager>.Instance.SettingsData.IsChromaticAberrationEnabled);
        }

        if (postVolume.profile.TryGetSettings(out AmbientOcclusion ao)) {
            ao.active = (Singleton<SaveDataManager>.Instance.SettingsData.IsAmbientOcclusionEnabled);
        }

        var antiAliasing = m_PlayerMain.m_Camera.GetComponent<PostProcessLayer>();

        if (antiAliasing) {
            // The saved index is cast straight to the enum, so its order must match
            // PostProcessLayer.Antialiasing: 0 None, 1 FXAA, 2 SMAA, 3 TAA.
            antiAliasing.antialiasingMode = (PostProcessLayer.Antialiasing)Singleton<SaveDataManager>.Instance.SettingsData.AntiAliasingModeIndex;
        }

        //----------------------------------------disable terrain dof from scene
        GameObject terrainPostpocesingGo = null;

        // Takes the last sibling that is not the scene volume itself, so with several siblings
        // only the last one is used. Its depth of field is forced off whatever the blur setting
        // is.
        if (postObject.transform.parent != null) {
            foreach (Transform child in postObject.transform.parent) {
                if (child != postObject.transform)
                    terrainPostpocesingGo = child.gameObject;
            }
        }

        if (terrainPostpocesingGo) {
            if (terrainPostpocesingGo.TryGetComponent(out postVolume)) {
                if (postVolume.profile.TryGetSettings(out DepthOfField dofTerrain)) {
                    dofTerrain.active = false;
                }
            }
        }

        //DOF blur
        Beautify instance = Beautify.instance;
        // Beautify depth of field gets fixed focus settings, and only the aperture follows the
        // saved setting.
        instance.depthOfFieldAutofocus = false;
        instance.depthOfFieldFocusSpeed = 1.0f;
        instance.depthOfFieldFocalLength = 0.05f;
        // Mathf.Lerp clamps t to 0..1, so a BlurUnderwaterSetting of 0.5 gives aperture 5, and
        // values outside that range give 0 or 10.
        instance.depthOfFieldAperture = Mathf.Lerp(0f, 10f, Singleton<SaveDataManager>.Instance.SettingsData.BlurUnderwaterSetting);
        instance.depthOfFieldForegroundBlur = true;
        instance.depthOfFieldForegroundDistance = 1f;
        instance.depthOfFieldBokeh = false;
        instance.depthOfFieldDownsampling = 1;
        instance.depthOfFieldMaxSamples = 5;

        Debug.Log("Apply postprocesing settings");
    }

    /// <summary>
    /// Called every fixed step. Each step adds deltaTime/60 to progress, so 60 seconds of play add
    /// 1. Once progress is no longer below objectiveValue*60, it is written back to objectiveValue.
    /// </summary>
    public void AddTimeToQuest() {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest.Count; i++)
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.questObjectiveType == GameManager.GameQuest.QuestObjectiveType.Spend_time) {
                if ((Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.objectiveValue * 60f) > Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].curentObjectiveProgress) {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].curentObjectiveProgress += Time.deltaTime / 60f;
                }
                else {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].curentObjectiveProgress = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerQuest[i].gameQuest.objectiveValue;
                }
            }

        // Weekly and monthly quests also require isShowed, while entries in PlayerQuest count time
        // even when not shown.
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest.Count; i++)
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.questObjectiveType == GameManager.GameQuest.QuestObjectiveType.Spend_time && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].isShowed) {
                if ((Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.objectiveValue * 60f) > Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].curentObjectiveProgress) {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].curentObjectiveProgress += Time.deltaTime / 60f;
                }
                else {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].curentObjectiveProgress = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerWeeklyQuest[i].gameQuest.objectiveValue;
                }
            }

        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest.Count; i++)
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.questObjectiveType == GameManager.GameQuest.QuestObjectiveType.Spend_time && Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].isShowed) {
                if ((Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.objectiveValue * 60f) > Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].curentObjectiveProgress) {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].curentObjectiveProgress += Time.deltaTime / 60f;
                }
                else {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].curentObjectiveProgress = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerMonthlyQuest[i].gameQuest.objectiveValue;
                }
            }
    }

    /// <summary>
    /// Grows in Update after the load phase; this class never resets it.
    /// </summary>
    public float locationSpendTimer;

    public RodActionCurve rodActionCurveSlow;

    public RodActionCurve rodActionCurveMedium;
    public RodActionCurve rodActionCurveFast;
    public RodActionCurve rodActionCurveExtraFast;

    /// <summary>
    /// Maps each action to its configured asset's curve. An action with no case falls through to
    /// the default and returns the new, key-less curve.
    /// </summary>
    public AnimationCurve GetRodActionCurve(GameManager.GameRods.Action action) {
        var curve = new AnimationCurve();

        switch (action) {
            case GameManager.GameRods.Action.Slow:
                curve = rodActionCurveSlow.curve;
                break;
            case GameManager.GameRods.Action.Medium:
                curve = rodActionCurveMedium.curve;
                break;
            case GameManager.GameRods.Action.Fast:
                curve = rodActionCurveFast.curve;
                break;
            case GameManager.GameRods.Action.ExtraFast:
                curve = rodActionCurveExtraFast.curve;
                break;
            default:
                break;
        }

        return curve;
    }

    public FishFightData fishFightData;

    /// <summary>
    /// Clears rod statuses when the scene is torn down, just as Start does when it begins, so rod
    /// state does not carry between scenes.
    /// </summary>
    private void OnDestroy() {
        Singleton<SaveDataManager>.Instance.ResetRodStatuses();
    }

    /// <summary>
    /// Holds the spawned tournament panel; while it is alive, ShowHideAddetiveEmptyScene creates no
    /// second panel.
    /// </summary>
    private TournamentPlay currentTournamentPlay;
}
