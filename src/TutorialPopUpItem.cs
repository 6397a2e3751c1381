/*
 * Drives an open tutorial pop-up. Every frame it sets the close prompt and gamepad icon for the
 * current controller type, shows the close image and fires the animator's Text trigger. It closes
 * the pop-up through TutorialManager when MouseClick, jumping or quickMenu is pressed.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using UFS2.Gameplay;
using Firesplash.UnityAssets.SocketIO;
using UnityEngine.SceneManagement;

public class TutorialPopUpItem : MonoBehaviour
{
    public Text titleText;
    public Text contentText;
    public Text ClosePopUpText;
    public GameObject CloseGamepadButtonImage;
    public GameObject ImageContent1;
    public GameObject ImageContent2;
    public GameObject closePopUpImage;
    public GameObject imageContainer;
    private float closeTimer = 0;
    public Animator animator;
    void Start()
    {
    }

    void Update()
    {

        if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            ClosePopUpText.text = LanguageManager.Instance.GetText("KEYBINDS_PRESS_BUTTON");
            CloseGamepadButtonImage.SetActive(true);
        }
        else
        {
            CloseGamepadButtonImage.SetActive(false);
            ClosePopUpText.text = LanguageManager.Instance.GetText("SPACE_TO_CLOSE");
        }
        // Unscaled time keeps counting even when Time.timeScale is 0.
        closeTimer += Time.unscaledDeltaTime;
        closePopUpImage.SetActive(true);
        animator.SetTrigger("Text");

        if (GameManager.Instance.player.GetButtonDown("MouseClick") || GameManager.Instance.player.GetButtonDown("jumping") || GameManager.Instance.player.GetButtonDown("quickMenu"))
        {
            // Closing through the manager, rather than destroying this object, also clears the
            // manager's pop-up reference, restores the HUD and unfreezes the look.
            TutorialManager.Instance.CloseTutorialUpPopUp();
        }
    }
}
