/*
 * Gathers references to the scene's managers and player at wake-up so other code can reach them
 * through the static Instance. It also applies the saved post-processing choices to the scene
 * volume and the player camera. Awake fills the references and Start then uses the player
 * reference, so the settings step has to run in Start. The P key pauses the game.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Serialization;

public class ScriptsHandler : MonoBehaviour
{
    private static ScriptsHandler instance;

    [HideInInspector]
    public Canvas m_Canvas;
    //Managers
    [HideInInspector]
    public InputManager m_InputManager;
    public PlayerMain m_PlayerMain;
    [HideInInspector]
    public InteractionControl m_InteractionControl;
    [HideInInspector]
    public CanvasManager m_CanvasManager;
    [HideInInspector]
    public InventoryManager m_InventoryManager;

    [HideInInspector]
    public SceneSettings m_SceneSettings;



    [FormerlySerializedAs("m_WeatherController")] [HideInInspector]
    public GameWeatherManager mGameWeatherController;

    [HideInInspector]
    public HudManager m_HudManager;
    [HideInInspector]
    public PlayerManager playerManager;

    [HideInInspector]
    public Transform fishContainer;
    [HideInInspector]
    public Transform WaterObject;
    public GameObject[] fishingObiLinesPrefab;
    public GameObject fishingThrowTargetPrefab;
    public GameObject underWaterCameraPrefab;
    public GameObject PodbierakPrefab;
    public GameObject ChwytakPrefab;
    public GameObject LineHandHelper;
    public GameObject[] waterFishSplash;

    public GameObject fishCatchPanel;

    /// <summary>
    /// Returns View Internaly
    /// </summary>
    public static ScriptsHandler Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // The first instance to wake becomes Instance; later ones leave it unchanged but still
        // fill their own references.
        if (instance == null)
        {
            instance = this;
        }
        PutScripts();

    }
    void PutScripts()
    {
        playerManager = GetComponent<PlayerManager>();
        // FindObjectOfType returns the first active object of that type it finds, or null if none
        // exists.
        m_InputManager = FindObjectOfType<InputManager>();
        m_PlayerMain = FindObjectOfType<PlayerMain>();
        m_InteractionControl = FindObjectOfType<InteractionControl>();

        m_Canvas = FindObjectOfType<Canvas>();
        m_CanvasManager = FindObjectOfType<CanvasManager>();
        m_InventoryManager = FindObjectOfType<InventoryManager>();
        // A scene object named WaterObject must exist, or reading transform on the null result
        // throws.
        WaterObject = GameObject.Find("WaterObject").transform;
        
        m_SceneSettings = FindObjectOfType<SceneSettings>();
        
        mGameWeatherController = FindObjectOfType<GameWeatherManager>();
        m_HudManager = FindObjectOfType<HudManager>();
    }
    void Start()
    {
        AffectPostProccesingFromSettings();
    }

  


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            GameManager.Instance.PauseGame();
        }
    }


    public void AffectPostProccesingFromSettings()
    {
        var profileIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        if (GameObject.FindGameObjectWithTag("ScenePostProcessing") == null)
        {
            return;
        }
        // Either missing piece, the tagged object or its PostProcessVolume, skips every setting
        // including anti-aliasing.
        if (!GameObject.FindGameObjectWithTag("ScenePostProcessing").TryGetComponent(out PostProcessVolume volume))
        {
            return;
        }

        // Effects absent from the profile are left alone; present ones are switched on or off to
        // match the saved flags.
        if (volume.profile.TryGetSettings(out DepthOfField dof))
        {
            dof.active = Singleton<SaveDataManager>.Instance.SettingsData.IsBlurEnabled;
        }

        if (volume.profile.TryGetSettings(out Bloom bloom))
        {
            bloom.active = Singleton<SaveDataManager>.Instance.SettingsData.IsBloomEnabled;
        }

        if (volume.profile.TryGetSettings(out ChromaticAberration chromatic))
        {
            chromatic.active = Singleton<SaveDataManager>.Instance.SettingsData.IsChromaticAberrationEnabled;
        }

        if (volume.profile.TryGetSettings(out AmbientOcclusion occlusion))
        {
            occlusion.active = Singleton<SaveDataManager>.Instance.SettingsData.IsAmbientOcclusionEnabled;
        }

        PostProcessLayer layer = m_PlayerMain.m_Camera.GetComponent<PostProcessLayer>();
        // The saved index is cast straight to the enum, so it must follow the enum's order, where
        // 0 means no anti-aliasing.
        if(layer)
            layer.antialiasingMode = (PostProcessLayer.Antialiasing)Singleton<SaveDataManager>.Instance.SettingsData.AntiAliasingModeIndex;


    }
    private void OnDestroy()
    {

    }
}
