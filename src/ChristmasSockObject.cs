/*
 * Runs a collectible sock in the scene. A short delay after start, it removes itself if the save
 * data already lists its sockIndex. While the player is inside its trigger, it shows a key prompt
 * on the main canvas. Pressing E then hands the sock to ChristmasEventManager and destroys both
 * the prompt and the sock.
 */
using Firesplash.UnityAssets.SocketIO;
using UnityEngine;

public class ChristmasSockObject : MonoBehaviour
{
    [SerializeField]
    private int sockIndex;

    [SerializeField]
    private GameObject sockGetShowKeyPrefab;

    private GameObject currentGetShowKeyInfo;

    private void Start()
    {
        // The save check runs 0.1 s after Start rather than inside Start.
        Invoke("LoadSocks", 0.1f);
    }

    private void LoadSocks()
    {
        if(SaveDataManager.Instance.GetCurrentPlayerData().ChristmasData.sockCollectId.Contains(sockIndex))
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // The prompt exists only while the player is inside the trigger, so E does nothing
        // elsewhere.
        if(currentGetShowKeyInfo && Input.GetKeyDown(KeyCode.E))
        {
            GetSock();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            // Repeated enter events reuse the existing prompt instead of stacking copies.
            if(!currentGetShowKeyInfo)
            {
                currentGetShowKeyInfo = Instantiate(sockGetShowKeyPrefab, FScriptsHandler.Instance.m_Canvas.transform);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            if(currentGetShowKeyInfo)
            {
                Destroy(currentGetShowKeyInfo.gameObject);
                currentGetShowKeyInfo = null;
            }
        }
    }

    private void GetSock()
    {
        // The manager is found by a scene search on each pickup. It then plays the sound, records
        // the sock and refreshes, in that order.
        ChristmasEventManager christmasEventManager = ChristmasEventManager.FindObjectOfType<ChristmasEventManager>();

        christmasEventManager.PlayGetSockSound();
        christmasEventManager.AddSock(sockIndex);
        christmasEventManager.RefreshData();

        Destroy(currentGetShowKeyInfo.gameObject);
        Destroy(gameObject);
    }
}
