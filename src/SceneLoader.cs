/*
 * Shows a loading screen while a scene loads in the background, then removes itself once the
 * scene, its starting fish and a short delay are all ready. Awake picks a random tip and raises
 * OnBeginSceneLoad, and Start fills the tip, background and logo and starts LoadSceneAsync. When
 * the level arrives, SetDoneEnumerator sets isLoaded and the spawner event sets isFishesLoaded.
 * FixedUpdate then tears the loader down and raises OnSceneLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : Singleton<SceneLoader>
{

    public Sprite[] backgroundSprites;
    public Image backgroundImage;


    public Animator animator;//fading register animator

    public string sceneLoadName = "";

    public static event System.Action<string> OnBeginSceneLoad;
    public static event System.Action<string> OnSceneLoaded;


    [Range(0f, 1f)]
    public float progress;

    public bool goToMenu = false;
    private AsyncOperation asyncOperation;

    /// <summary>
    /// Set by SetDoneEnumerator after the post-load delay; FixedUpdate needs it together with
    /// isFishesLoaded before tearing the loader down.
    /// </summary>
    bool isLoaded = false;

    [SerializeField] private GameObject SpaceText;
    [SerializeField] private GameObject ReelGameObject;
    [SerializeField] private GameObject UfsLogo;
    [SerializeField] private GameObject ReelHideGameObject;
    [SerializeField] private GameObject LineGameObject;
    [SerializeField] private Image MapLogo;


    [SerializeField] private Text TipTitle;
    [SerializeField] private Text TipText;
    [SerializeField] private string[] tipsTitleKeys;
    [SerializeField] private string[] tipsTextKeys;


    private bool isFishesLoaded;

    [System.Serializable]
    class logoList
    {
        public string mapName;
        public Sprite mapLogo;
    }
    [SerializeField] private logoList[] logoslist;
    private int tipIndex;
    public override void Awake()
    {
        base.Awake();
        // Random.Range with int arguments excludes the upper bound, so with 4 tips the index is 0
        // to 3; tipsTextKeys is read at the same index and must be at least as long.
        tipIndex = Random.Range(0, tipsTitleKeys.Length);
        OnBeginSceneLoad?.Invoke(sceneLoadName);
    }
    void Start()
    {

        TipTitle.text = LanguageManager.Instance.GetText(tipsTitleKeys[tipIndex]);
        TipText.text = LanguageManager.Instance.GetText(tipsTextKeys[tipIndex]);

        backgroundImage.sprite = GetMapSpriteByName(sceneLoadName);
        MapLogo.sprite = GetMapLogoByMapName(sceneLoadName);
        if (sceneLoadName != "")
        {
            StartCoroutine(LoadSceneAsync(sceneLoadName));
        }


    }

    private void OnEnable()
    {
        UFS2.Gameplay.FishSpawner.OnStartFishesSpawned += FishSpawner_OnStartFishesSpawned;
    }
    private void OnDisable()
    {
        UFS2.Gameplay.FishSpawner.OnStartFishesSpawned -= FishSpawner_OnStartFishesSpawned;
    }

    private void FishSpawner_OnStartFishesSpawned()
    {
        isFishesLoaded = true;
    }

    IEnumerator LoadSceneAsync(string scenename)
    {

        // Wait one frame.
        yield return null;

        // The Application loads the Scene in the background at the same time as the current Scene.
        asyncOperation = SceneManager.LoadSceneAsync(scenename);

        // While activation is held back Unity stops progress at 0.9, so the check in the loop
        // below is what lets the scene switch over.
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone)
        {
            //Output the current progress

            progress = asyncOperation.progress;
            // Progress is used as the normalized time of the Loading state, so 0.45 shows the
            // animation about half way.
            animator.Play("Loading", 0, progress);
            if (progress >= 0.9f)
            {
                asyncOperation.allowSceneActivation = true;
            }
            yield return null;
        }
    }

    public void FixedUpdate()
    {
        if (sceneLoadName == "Startowa")
        {
            isFishesLoaded = true;
        }

        // The && short-circuits, so asyncOperation is read only after both flags are set. Destroy
        // takes effect at the end of the frame, so OnSceneLoaded still fires from this object, and
        // resetting isLoaded keeps it from firing twice before then.
        if (isFishesLoaded && isLoaded && asyncOperation.isDone)
        {
            isLoaded = false;
            Destroy(gameObject);
            OnSceneLoaded?.Invoke(sceneLoadName);
        }


    }


    IEnumerator SetDoneEnumerator()
    {
        // The Niemcy scene gets a 3 second delay, every other scene 1 second, before the reel and
        // line are hidden and loading counts as done.
        if (sceneLoadName == "Niemcy")
        {
            yield return new WaitForSeconds(3);
            ReelHideGameObject.SetActive(false);
            LineGameObject.SetActive(false);

            isLoaded = true;
        }
        else
        {
            yield return new WaitForSeconds(1);
            ReelHideGameObject.SetActive(false);
            LineGameObject.SetActive(false);

            isLoaded = true;
        }
    }

    private void OnLevelWasLoaded()
    {
        Debug.Log("Level" + sceneLoadName + " was Loaded");
        StartCoroutine(SetDoneEnumerator());
    }


    public void OnGUI()
    {
        // OnGUI runs for several events per frame while GetKeyUp stays true for the whole frame,
        // so filtering to Repaint handles each key release once.
        if (Event.current.type != EventType.Repaint)
        {
            return;
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            tipIndex--;
            // Wraps both ways: with 5 tips, A at index 0 goes to 4 and D at index 4 goes to 0.
            if (tipIndex < 0)
            {
                tipIndex = tipsTitleKeys.Length - 1;
            }
            TipTitle.text = LanguageManager.Instance.GetText(tipsTitleKeys[tipIndex]);
            TipText.text = LanguageManager.Instance.GetText(tipsTextKeys[tipIndex]);

        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            tipIndex++;
            if (tipIndex >= tipsTitleKeys.Length)
            {
                tipIndex = 0;
            }
            TipTitle.text = LanguageManager.Instance.GetText(tipsTitleKeys[tipIndex]);
            TipText.text = LanguageManager.Instance.GetText(tipsTextKeys[tipIndex]);
        }
    }

    private Sprite GetMapSpriteByName(string scenename)
    {
        for (int i = 0; i < GameManager.Instance.gameLocations.Length; i++)
        {
            if (GameManager.Instance.gameLocations[i].sceneName == scenename)
            {
                if (GameManager.Instance.gameLocations[i].mapScreens.Length == 0)
                {
                    break;
                }
                int rnd = Random.Range(0, GameManager.Instance.gameLocations[i].mapScreens.Length);
                return GameManager.Instance.gameLocations[i].mapScreens[rnd];
            }
        }

        // Reached when no location matches or the matching one has no map screens; the logo is
        // hidden and a random generic background is used.
        UfsLogo.SetActive(false);
        return backgroundSprites[Random.Range(0, backgroundSprites.Length)];

    }

    private Sprite GetMapLogoByMapName(string scenename)
    {
        for (int i = 0; i < GameManager.Instance.gameLocations.Length; i++)
        {
            if (GameManager.Instance.gameLocations[i].sceneName == scenename)
            {
                return GameManager.Instance.gameLocations[i].mapLogo;
            }
        }

        // No matching location: the logo image is hidden and its sprite cleared.
        MapLogo.gameObject.SetActive(false);
        return null;

    }
}
