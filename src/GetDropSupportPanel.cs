/*
 * Fills a support prompt with a mouse or gamepad button icon, a localized key name, and info and
 * cancel texts, depending on the current controller type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetDropSupportPanel : MonoBehaviour
{

    [SerializeField]
    Image mouseImage;

    [SerializeField]
    Image[] padBtnImage;

    [SerializeField]
    Text keyText;

    [SerializeField]
    Text infoText;

    [SerializeField]
    Text cancelText;


    void Start()
    {

    }


    void Update()
    {

    }

    public void Set(int mouseBtnIndex = 0, string infoT = "", string cancelT = "")
    {
        // All three icons are hidden first, so only the one chosen below stays visible;
        // padBtnImage needs at least two entries.
        padBtnImage[0].gameObject.SetActive(false);
        padBtnImage[1].gameObject.SetActive(false);
        mouseImage.gameObject.SetActive(false);

        if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            // Only indices 0 and 1 are handled; any other index leaves keyText unchanged and shows
            // no pad icon.
            if (mouseBtnIndex == 0)
            {
                keyText.text = LanguageManager.Instance.GetText("PAD_A_BUTON");
                padBtnImage[0].gameObject.SetActive(true);
            }
            if (mouseBtnIndex == 1)
            {
                keyText.text = LanguageManager.Instance.GetText("PAD_B_BUTON");
                padBtnImage[1].gameObject.SetActive(true);
            }
        }
        else
        {
            mouseImage.gameObject.SetActive(true);
            if (mouseBtnIndex == 0)
            {
                keyText.text = LanguageManager.Instance.GetText("LEFT_MOUSE_BUTON_SHORT");
                // One mouse image serves both buttons: a 180 degree turn about Y mirrors it for
                // the left button, and 0 restores it for the right.
                mouseImage.rectTransform.localEulerAngles = new Vector3(0, 180, 0);
            }

            if (mouseBtnIndex == 1)
            {
                keyText.text = LanguageManager.Instance.GetText("RIGHT_MOUSE_BUTON_SHORT");
                mouseImage.rectTransform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

        infoText.text = infoT;
        cancelText.text = cancelT;
    }
}
