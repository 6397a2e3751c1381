/*
 * Runs the player's interaction with aquariums in the residence. Aquarium stay and exit events
 * decide which aquarium the player is facing, and on each frame that aquarium can be fed or its
 * fish manager panel opened. The panel lists one item per fish stored in the save data for that
 * aquarium. BuildFishList creates the items, and RefreshFishList keeps them in step every few
 * seconds by matching items to saved fish by uid. Start registers this object on GameManager and
 * announces the spawn; OnDestroy clears that registration and unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayerResidence : MonoBehaviour
{
    public GameObject feedingPrefab;
    public GameObject aquariumFishItemPrefab;
    public GameObject aquariumFishPanel;
    public Transform aquariumFishListContainer;

    public GameObject infoPanel;
    public Text infoPanelLabel;
    public Text infoPanelText;
    public Text infoPanelManageText;
    public Text infoPanelFeedText;
    public GameObject gamepadAImage;
    public GameObject gamepadXImage;

    public Transform canvasTransform;

    /// <summary>
    /// Aquarium the player currently faces; null when there is none, which disables feeding, the
    /// fish manager and the info panel.
    /// </summary>
    Aquarium currentLookAquarium;
    AquariumFish currentLookFish;
    /// <summary>
    /// Countdown in seconds to the next RefreshFishList; Update resets it to 5 after each refresh,
    /// and RefreshFishList drops it to 0.5 after removing an item.
    /// </summary>
    public float updateFishmanagerBySec = 5;//Seconds
    //Events
    public static UnityEvent<Transform> OnResidencePlayerSpawn;
    public static System.Action<Transform> OnResidencePlayerSpawnGlobal;

    private void Start()
    {
        // Home checks GameManager.Instance.playerResidence to know the residence is loaded, so it
        // is set here and cleared in OnDestroy.
        GameManager.Instance.playerResidence = this;
        OnResidencePlayerSpawn?.Invoke(this.transform);
        OnResidencePlayerSpawnGlobal?.Invoke(this.transform);

        // These are static events, so the handlers must be removed in OnDestroy, or the aquariums
        // would keep calling into a destroyed object.
        Aquarium.OnPlayerStay += Aquarium_OnPlayerStay;
        Aquarium.OnPlayerExit += Aquarium_OnPlayerExit;

    }

    private void OnDestroy()
    {
        GameManager.Instance.playerResidence = null;
        Aquarium.OnPlayerStay -= Aquarium_OnPlayerStay;
        Aquarium.OnPlayerExit -= Aquarium_OnPlayerExit;
    }

    private void Update()
    {
        // While the debug panel is open, the cursor is kept visible and all aquarium input and
        // list refresh are skipped.
        if(SRDebug.Instance.IsDebugPanelVisible)
        {
            Cursor.visible = true;
            return;
        }
        ShowAquariumFishManager();
        Feeding();
        if (updateFishmanagerBySec == 0)
        {
            RefreshFishList();
            updateFishmanagerBySec = 5;
        }
        else
        {
            // MoveTowards stops exactly at 0, so the equality test above is reached: starting from
            // 5 at 0.02 s per frame, it takes 250 frames.
            updateFishmanagerBySec = Mathf.MoveTowards(updateFishmanagerBySec, 0, Time.deltaTime);
        }

    }

    private void Aquarium_OnPlayerStay(Aquarium aquarium)
    {
        // To avoid looking in the oposite side
        float viewAngle = Vector3.Angle(aquarium.transform.position - FScriptsHandler.Instance.m_PlayerMain.transform.position, FScriptsHandler.Instance.m_PlayerMain.transform.forward);
        // Vector3.Angle returns 0 to 180 degrees, so the check passes only when the aquarium lies
        // within 90 degrees of the player's forward direction; when it is behind the player, the
        // look target is cleared.
        if (viewAngle > -90f && viewAngle < 90f)
        {
            IsLookOnAquarium(aquarium);
        }
        else
        {
            IsLookOnAquarium(null);
        }
    }

    private void Aquarium_OnPlayerExit(Aquarium aquarium)
    {
        // Only leaving the aquarium currently faced clears the target; exiting another aquarium's
        // trigger leaves it as is.
        if (aquarium == currentLookAquarium)
            IsLookOnAquarium(null);
    }

    void Feeding()
    {
        // The right mouse button or the FeedFishes action spawns feeding in the faced aquarium;
        // the mouse button is checked first.
        if (currentLookAquarium)
        {
            if (Input.GetMouseButtonDown(1))
            {
                currentLookAquarium.SpawnFeeding();
            }
            else
            {
                if (GameManager.Instance.player.GetButtonDown("FeedFishes"))
                {
                    currentLookAquarium.SpawnFeeding();
                }
            }
        }
    }

    /// <summary>
    /// Removes the fish with the given uid from the faced aquarium's save data and scene list and
    /// destroys its object. It then refreshes the panel and closes it when the aquarium is empty.
    /// Index i is used for both lists, so they must hold the fish in the same order.
    /// </summary>
    public void DestroyFishFromCurrentAquarium(int fishUid)
    {
        for (int i = 0; i < currentLookAquarium.aquariumFishList.Count; i++)
        {
            if (currentLookAquarium.aquariumFishList[i].uid == fishUid)
            {
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.aquariumFishList[i].currentAquarium.id].fish.RemoveAt(i);
                Destroy(currentLookAquarium.aquariumFishList[i].gameObject);
                currentLookAquarium.aquariumFishList.RemoveAt(i);
            }
        }
        RefreshFishList();
        if (currentLookAquarium.aquariumFishList.Count == 0)
            CloseAquariumFishManager();
    }

    void ShowAquariumFishManager()
    {
        if (currentLookAquarium)
        {
            // An empty aquarium never opens the manager.
            if(currentLookAquarium.aquariumFishList.Count == 0)
            {
                return;
            }
            if (Input.GetMouseButton(0))
            {
                // Holding the left button opens the panel only once. On opening, the cursor is
                // shown, player movement and rotation are frozen, and the list is built.
                if (!aquariumFishPanel.activeSelf)
                {
                    aquariumFishPanel.SetActive(true);
                    GameManager.Instance.SetMouseCurrsor(true);
                    FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzePosition = true;
                    FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzeRotation = true;
                    BuildFishList();
                }
            }
        }
    }

    public void BuildFishList()
    {
        // Does nothing while the panel is closed, so items are built only for a visible list.
        if (!aquariumFishPanel.activeSelf)
            return;

        // Old items are cleared before rebuilding, so each saved fish appears once.
        GameManager.TruncateContainer(aquariumFishListContainer);
       
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish.Count; i++)
        {
            var aquaFish = Instantiate(aquariumFishItemPrefab, aquariumFishListContainer);
            AquariumFishItem aquariumFishItem = aquaFish.GetComponent<AquariumFishItem>();
            aquariumFishItem.aquariumIndex = currentLookAquarium.id;
            aquariumFishItem.fishSpecies = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[i].species;
            aquariumFishItem.fishWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[i].weight;
            aquariumFishItem.growthWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[i].growthWeight;
            aquariumFishItem.dropTime = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[i].timeDrop;
            aquariumFishItem.lifetime = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[i].lifeTime;
            aquariumFishItem.uid = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[i].uid;
            // indexOfList is the item's position in the saved list; RefreshAllFishItems renumbers
            // it after removals.
            aquariumFishItem.indexOfList = i;
            aquariumFishItem.canvasTransform = canvasTransform;
            aquariumFishItem.currentFeed = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[i].currentFeed;
        }

        ShowInfoPanel(false);
    }

    public void RefreshFishList()
    {
        if (!aquariumFishPanel)
            return;

        if (!aquariumFishPanel.activeSelf)
            return;

        AquariumFishItem[] allChildrens = aquariumFishListContainer.GetComponentsInChildren<AquariumFishItem>();

        for (int i = 0; i < allChildrens.Length; i++)
        {
            bool fish = false;
            // Items are matched to saved fish by uid rather than by position, so values update
            // even after the saved list shrinks or reorders.
            for (int j = 0; j < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish.Count; j++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[j].uid == allChildrens[i].uid)
                {
                    allChildrens[i].fishWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[j].weight;
                    allChildrens[i].growthWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[j].growthWeight;
                    allChildrens[i].lifetime = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[j].lifeTime;
                    allChildrens[i].currentFeed = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].fish[j].currentFeed;
                    fish = true;
                }
            }
            // An item whose uid is no longer saved is destroyed, and the next refresh is brought
            // forward to half a second.
            if (!fish)
            {
                Destroy(allChildrens[i].gameObject);
                updateFishmanagerBySec = 0.5f;
            }
        }
        RefreshAllFishItems();
    }
    void RefreshAllFishItems()
    {
        AquariumFishItem[] allChildrens = aquariumFishListContainer.GetComponentsInChildren<AquariumFishItem>();

        for (int i = 0; i < allChildrens.Length; i++)
        {
            // Renumbers the items in container order and redraws each one.
            allChildrens[i].indexOfList = i;
            allChildrens[i].Refresh();
        }
        ShowInfoPanel(false);
    }

    public void CloseAquariumFishManager()
    {
        // Acts only while the panel is open; closing it releases the frozen position and rotation.
        if (aquariumFishPanel.activeSelf)
        {
            aquariumFishPanel.SetActive(false);
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzePosition = false;
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzeRotation = false;
        }
    }

    /// <summary>
    /// With hide true the panel is hidden. Otherwise it is shown only while an aquarium is faced,
    /// with the aquarium's 1-based number, gamepad or mouse prompts, and a count such as "3 / 10"
    /// of fish in the scene list against the saved max capacity.
    /// </summary>
    void ShowInfoPanel(bool hide = false)
    {
        if (hide)
        {
            infoPanel.SetActive(false);
            return;
        }

        if (currentLookAquarium)
        {
            infoPanel.SetActive(true);
            infoPanelLabel.text = LanguageManager.Instance.GetText("RESIDENCE_AQUARIUM") + " " + (currentLookAquarium.id + 1);
            if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
            {
                gamepadAImage.SetActive(true);
                gamepadXImage.SetActive(true);
                infoPanelManageText.text = LanguageManager.Instance.GetText("RESIDENCE_MANAGE_AQUARIUM_PAD");
                infoPanelFeedText.text = LanguageManager.Instance.GetText("RESIDENCE_FEED_FISH_PAD");
            }
            else
            {
                gamepadAImage.SetActive(false);
                gamepadXImage.SetActive(false);
                infoPanelManageText.text = LanguageManager.Instance.GetText("RESIDENCE_MANAGE_AQUARIUM_MOUSE");
                infoPanelFeedText.text = LanguageManager.Instance.GetText("RESIDENCE_FEED_FISH_MOUSE");
            }
            int maxCapacity = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentLookAquarium.id].maxCapacity;
            infoPanelText.text = LanguageManager.Instance.GetText("RESIDENCE_TOTAL_FISH_IN_AQUARIUM") + ": " + currentLookAquarium.aquariumFishList.Count + " / " + maxCapacity;
        }
    }

    /// <summary>
    /// Null clears the faced aquarium and hides the info panel; any other aquarium becomes the
    /// target and fills the panel.
    /// </summary>
    public void IsLookOnAquarium(Aquarium isLook)
    {
        if (isLook != null)
        {
            currentLookAquarium = isLook;
            ShowInfoPanel();
        }
        else
        {
            currentLookAquarium = null;
            ShowInfoPanel(true);
        }
    }

    /// <summary>
    /// Stores the fish being looked at and logs its name, or clears it on null.
    /// </summary>
    public void IsLookOnFish(AquariumFish isLook)
    {
        if (isLook != null)
        {
            currentLookFish = isLook;
            Debug.Log("See fish: " + isLook.name);
        }
        else
        {
            currentLookFish = null;
        }
    }
}
