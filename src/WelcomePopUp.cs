/*
 * Shows a welcome popup that closes on any key once ShowClose has run. ClosePopUp also hides and
 * locks the cursor.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomePopUp : MonoBehaviour
{
    [SerializeField]
    private Text closeText;

    private FScriptsHandler fScriptsHandler;
    private bool isClose;


    public void ShowClose()
    {
        isClose = true;
        closeText.enabled = true;
    }

    public void ClosePopUp()
    {
        // Uses the handler found in Start, so ClosePopUp needs Start to have run first.
        fScriptsHandler.m_PlayerMain.firstPersonController.UnFrezzeLook();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        Destroy(gameObject);
    }

    private void Start()
    {
        fScriptsHandler = FindObjectOfType<FScriptsHandler>();
    }

    private void Update()
    {
        // This path unfreezes the player but leaves the cursor state unchanged.
        if (isClose && Input.anyKeyDown)
        {
            FScriptsHandler.Instance.m_PlayerMain.firstPersonController.UnFrezzeLook();
            Destroy(gameObject);
        }
    }
}
