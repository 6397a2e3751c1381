/*
 * Runs a one-time Halloween scare and controls a door. The first time the Player layer enters the
 * trigger, the zombie fish is shown with its sound and animation. For 3 seconds the player's
 * camera is locked looking at the fish. Afterward, the camera angles are restored, the view is
 * unfrozen and a Steam achievement is granted if it has not been earned. Separately, the door
 * animation opens whenever the camera is within 4 units of the door.
 */
using Steamworks;
using UnityEngine;

public class SzopaHalloween : MonoBehaviour
{
    public Animator zombieFish;

    public Transform door;

    public Animator szopaAnimator;

    private bool isTrigger;
    private bool isDone;

    private Vector3 lastCameraLocation;

    void Start()
    {
        zombieFish.gameObject.SetActive(false);
        szopaAnimator.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isTrigger)
        {
            // This is repeated every frame during the scare to keep the camera aimed at the fish
            // even if it moves.
            FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.LookAt(zombieFish.transform.position); 
            
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzePosition = true;
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.frezzeRotation = true;
        }

        // This check runs every frame, including during the scare and after it, so the door closes
        // again once the camera moves 4 or more units away.
        if (Vector3.Distance(door.position,
                FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.position) < 4)
        {
            szopaAnimator.SetBool("OpenDoor", true);
        }
        else
        {
            szopaAnimator.SetBool("OpenDoor", false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // isDone is set when UnTrigger runs, so the scare plays only once per instance of this
        // object.
        if (isDone) return;

        if (other.gameObject.layer == LayerMask.NameToLayer("Player") && !isTrigger)
        {
            Debug.Log("Player in zombie fish");
            zombieFish.gameObject.SetActive(true);
            zombieFish.GetComponent<AudioSource>().Play();

            zombieFish.SetTrigger("Start");
            isTrigger = true;

            // Local Euler angles are saved so that UnTrigger can put the camera back to where it
            // was before LookAt turned it.
            lastCameraLocation = FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.localEulerAngles;

            Invoke("UnTrigger", 3);
        }
    }


    private void UnTrigger()
    {
        isTrigger = false;
        isDone = true;

        FScriptsHandler.Instance.m_PlayerMain.m_Camera.transform.localEulerAngles = lastCameraLocation;
        FScriptsHandler.Instance.m_PlayerMain.firstPersonController.UnFrezzeLook();
        
        
        // GetAchievement returns false if the status cannot be read. In that case, and when the
        // achievement is already earned, nothing is written. StoreStats is called only after
        // SetAchievement succeeds.
        if (SteamUserStats.GetAchievement("HEART_ATTACK", out bool done))
        {
            if (done == false)
            {
                if (SteamUserStats.SetAchievement("HEART_ATTACK"))
                {
                    SteamUserStats.StoreStats();
                } 
            }
        }
    }
}
