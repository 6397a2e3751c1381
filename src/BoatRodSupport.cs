/*
 * Lets the player on a boat put the held rod into a support and take it back. Each frame, Update
 * runs the drop check, then the take check, and sets the HUD prompt and pointer from whichever is
 * valid. Both actions need the player near rodContainer and facing it. The interaction input
 * starts a coroutine that plays the avatar animation, waits, and then moves the rod through the
 * inventory manager. Because the change timestamp is static, starting a change on any support
 * blocks drop and take on every support for two seconds.
 */
using System;
using System.Collections;

using UFS2.Gameplay;

using UnityEngine;
using UnityEngine.InputSystem;

public class BoatRodSupport : MonoBehaviour
{
    public static event Action<FRod> OnRodTake;
    public static event Action<FRod> OnRodPutDown;
    /// <summary>
    /// True for two seconds after any drop or take starts. Both block lists include it, so a second
    /// change cannot start during that time.
    /// </summary>
    public static bool IsBoatRodSupportChanging => Time.time - lastBoatRodSupportChangeTime < 2;
    private static float lastBoatRodSupportChangeTime;

    [SerializeField] private Boat boat;
    /// <summary>
    /// The rod resting in the support; null means the support is empty. Dropping needs it null and
    /// taking needs it set.
    /// </summary>
    [HideInInspector] public FRod currentRod_1;
    public Transform rodContainer;
    public GameObject pointerGet;

    [SerializeField] private bool isValidDropRod;
    [SerializeField] private bool isValidGetRod;
    [SerializeField] private bool hidePanelPending;

    /// <summary>
    /// Dropping needs a player holding a rod, an empty support, no fish fight, no cast in progress,
    /// no underwater camera, no frozen position, unpaused time, and no support or inventory change
    /// running.
    /// </summary>
    private bool IsRodDropBlocked =>
               !boat.currentPlayerCharacter ||
               !(boat.currentPlayerCharacter.currentRod) ||
               currentRod_1 ||
               FishEntity.CurrentFishInFight ||
               boat.currentPlayerCharacter.currentRod.isThrowing ||
               boat.currentPlayerCharacter.underWaterCamera ||
               boat.currentPlayerCharacter.firstPersonController.frezzePosition ||
               Time.timeScale == 0 ||
               IsBoatRodSupportChanging ||
               InventoryManager.IsInventoryChanging;

    private bool IsRodGetBlocked =>
        !boat.currentPlayerCharacter ||
        boat.currentPlayerCharacter.currentRod ||
        !currentRod_1 ||
        boat.currentPlayerCharacter.underWaterCamera ||
        boat.currentPlayerCharacter.firstPersonController.frezzePosition ||
        Time.timeScale == 0 ||
        IsBoatRodSupportChanging ||
        InventoryManager.IsInventoryChanging;

    private void Update()
    {
        // With no player on the boat only the pointer is hidden; the HUD panel and
        // hidePanelPending are left as they are.
        if (!boat.currentPlayerCharacter)
        {
            pointerGet?.SetActive(false);
            return;
        }

        // Dropping needs a held rod and an empty support, while taking needs the reverse, so at
        // most one of the two flags is true in a frame.
        DropRod();
        GetRod();

        if (isValidDropRod)
        {
            if (Gamepad.current != null)
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(false, LanguageManager.Instance.GetText("DROP_ROD_TO_SUPPORT_PAD"));
            }
            else
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(false, LanguageManager.Instance.GetText("DROP_ROD_TO_SUPPORT_MOUSE"));
            }
            // Records that this support showed the panel, so the else branch hides it once when
            // the player moves away instead of every frame.
            hidePanelPending = true;
            pointerGet?.SetActive(true);
        }
        else if (isValidGetRod)
        {
            if (Gamepad.current != null)
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(false, LanguageManager.Instance.GetText("GET_ROD_FROM_SUPPORT_PAD"));
            }
            else
            {
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(false, LanguageManager.Instance.GetText("GET_ROD_FROM_SUPPORT_MOUSE"));
            }
            hidePanelPending = true;
            pointerGet?.SetActive(true);
        }
        else
        {
            if (hidePanelPending)
            {
                hidePanelPending = false;
                FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(true, "");
            }
            pointerGet?.SetActive(false);
        }
    }

    private void DropRod()
    {
        isValidDropRod = false;
        if (IsRodDropBlocked) return;
        if (CheckPlayerPositionForInteraction())
        {
            isValidDropRod = true;
            // The coroutine sets the change timestamp before its first yield, so GetRod later in
            // the same frame is already blocked.
            if (InputManager.isGetUpRod)
                StartCoroutine(ReConnectRod());
        }
    }

    private IEnumerator ReConnectRod()
    {
        Debug.Log("Started Drop rod");
        lastBoatRodSupportChangeTime = Time.time;
        OnRodPutDown?.Invoke(boat.currentPlayerCharacter.currentRod);

        boat.currentPlayerCharacter.FullBodyAvatar.HideRod();

        // The 0.9 s wait lets the hide animation play before the rod is moved into rodContainer.
        // If the player still holds the rod, its reel hand flag is cleared first.
        yield return new WaitForSeconds(0.9f);
        if (boat.currentPlayerCharacter.currentRod)
        {
            boat.currentPlayerCharacter.currentRod.currentReel.isHandOnHandle = false;
        }
        this.currentRod_1 = FScriptsHandler.Instance.m_InventoryManager.DropRod(rodContainer);

        Debug.Log("Finished Coroutine at timestamp : " + Time.time.ToString());

        boat.currentPlayerCharacter.InteractiveLeftHand(null);

        yield return new WaitForSeconds(0.7f);
    }

    private void GetRod()
    {
        isValidGetRod = false;
        if (IsRodGetBlocked) return;
        if (CheckPlayerPositionForInteraction())
        {
            isValidGetRod = true;
            if (InputManager.isGetUpRod)
                StartCoroutine(ConnectRod(1));
        }
    }

    private IEnumerator ConnectRod(int indexOfSlot)
    {
        Debug.Log("Started Drop rod");
        lastBoatRodSupportChangeTime = Time.time;
        // Listeners receive the stored rod before it moves. After 0.7 s the inventory manager puts
        // it in the hand, the prompt is hidden and the support is marked empty.
        OnRodTake?.Invoke(currentRod_1);

        boat.currentPlayerCharacter.FullBodyAvatar.ShowRod();

        yield return new WaitForSeconds(0.7f);
        FScriptsHandler.Instance.m_InventoryManager.GetRodToHand(this.currentRod_1);

        FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(true, "");
        this.currentRod_1 = null;

        Debug.Log("Finished Coroutine at timestamp : " + Time.time.ToString());
        yield return new WaitForSeconds(0.7f);
    }

    /// <summary>
    /// Valid when the player is between 0.1 and 1 unit from rodContainer and the flat facing is
    /// within 15 degrees of the flat direction to it. For example, 0.5 units away and 10 degrees
    /// off passes, while 20 degrees off fails. Vector3.Angle never returns a negative value, so
    /// only the upper bound takes effect.
    /// </summary>
    private bool CheckPlayerPositionForInteraction()
    {
        bool result = false;
        if (boat.currentPlayerCharacter)
        {
            Vector3 playerPos = boat.currentPlayerCharacter.transform.position;

            float distance = Vector3.Distance(playerPos, rodContainer.transform.position);

            if (distance < 1 && distance > 0.1f)
            {
                // Hitting tylko X i Z
                Vector3 directionToRotation = rodContainer.transform.position - playerPos;
                directionToRotation.y = 0;
                directionToRotation.Normalize();

                // Forward tylko X i Z
                Vector3 forward = boat.currentPlayerCharacter.transform.forward;
                forward.y = 0;
                forward.Normalize();

                float angle = Vector3.Angle(directionToRotation, forward);
                if (angle > -15 && angle < 15)
                {
                    result = true;
                }
            }
        }
        return result;
    }
}
