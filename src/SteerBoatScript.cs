/*
 * Toggles boat steering when the player holds a steering button long enough. Update fills the HUD
 * circle with the hold time. At a value of 1 it switches the boat's sit point between 0 and 1,
 * sets the panel text and shows or hides the boat UI, unless the player holds a rod.
 * wasSteeringClicked stops one long hold from toggling again until the button is released. The
 * triggers show and hide the steering panel as the player enters and leaves.
 */
using UnityEngine;

public class SteerBoatScript : MonoBehaviour
{
    Boat currntBoat;
    bool wasSteeringClicked;
    string infoText;

    void Start()
    {
        currntBoat = FindObjectOfType<Boat>();
    }
    void Update()
    {
        // Nothing runs while the game manager says the player must be stopped, or while there is
        // no steering panel.
        if (GameManager.Instance.ChechIfPlayerShouldBeStoppedFromDoingAnything())
            return;

        if (FScriptsHandler.Instance.m_HudManager.currentSteerBoatPanel == null)
            return;

        if (GameManager.Instance.player.GetButtonTimePressed("isStartStopSteringBoat") >= 1d && !wasSteeringClicked)
        {
            // The flag is set before the rod check, so even the early return for a held rod needs
            // a button release before another try.
            wasSteeringClicked = true;
            FScriptsHandler.Instance.m_HudManager.currentSteerBoatPanel.circleImage.fillAmount = 0;
            if (currntBoat.currentPlayerCharacter.currentRod != null)
            {
                GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("START_SEERING_BOAT_WITH_ROD"), FScriptsHandler.Instance.m_Canvas.transform);
                return;
            }
            else
            {
                string properKeyName = "R";

                // Index 0 becomes 1 with the stop-steering text and the boat UI hidden; any other
                // index returns to 0 with the start text. The rod case has already returned above,
                // so the rod test here is always true.
                if (currntBoat.currentSitPointIndex == 0 && !currntBoat.currentPlayerCharacter.currentRod)
                {
                    currntBoat.currentSitPointIndex = 1;
                    infoText = LanguageManager.Instance.GetText("BOAT_STOP_STERING_KEY");
                    FScriptsHandler.Instance.m_HudManager.currentSteerBoatPanel.Set(infoText, properKeyName, 3);
                    currntBoat.ShowHideUIPanel(false);
                }
                else
                {
                    currntBoat.currentSitPointIndex = 0;
                    infoText = LanguageManager.Instance.GetText("BOAT_START_STERING_KEY");
                    FScriptsHandler.Instance.m_HudManager.currentSteerBoatPanel.Set(infoText, properKeyName, 3);
                    currntBoat.ShowHideUIPanel(true);
                }
            }
        }
        if (FScriptsHandler.Instance.m_HudManager.currentSteerBoatPanel)
        {
            // The fill is the raw hold time, so it reaches full at the same value of 1 that
            // triggers the toggle. After a toggle it stays at 0 until the button is released.
            if (!wasSteeringClicked)
                FScriptsHandler.Instance.m_HudManager.currentSteerBoatPanel.circleImage.fillAmount = (float)GameManager.Instance.player.GetButtonTimePressed("isStartStopSteringBoat");
        }

        if (GameManager.Instance.player.GetButtonUp("isStartStopSteringBoat"))
        {
            wasSteeringClicked = false;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (LayerMask.NameToLayer("Player") == other.gameObject.layer)
        {
            Debug.Log("OnTriggerEnter");
            FScriptsHandler.Instance.m_HudManager.ShowSteerBoatPanel(false, "");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (LayerMask.NameToLayer("Player") == other.gameObject.layer)
        {
            Debug.Log("OnTriggerExit");
            FScriptsHandler.Instance.m_HudManager.ShowSteerBoatPanel(true, "");
        }
    }
}
