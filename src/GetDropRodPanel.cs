/*
 * Fills a prompt panel with an info line and a key label, and shows one button icon chosen by
 * controller type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetDropRodPanel : MonoBehaviour
{

    [SerializeField]
    Text keyText;

    [SerializeField]
    Text infoText;

    [SerializeField]
    Image[] buttonsImage;

    public Image circleImage;

    void Start()
    {

    }


    void Update()
    {

    }

    public void Set(string info, string key,int imageIndex = 0)
    {
        for (int i = 0; i < buttonsImage.Length; i++)
        {
            buttonsImage[i].gameObject.SetActive(false);
        }
        if(GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            // imageIndex must be a valid index into buttonsImage; keyboard and mouse always use
            // the first icon.
            buttonsImage[imageIndex].gameObject.SetActive(true);
        }
        else
        {
            buttonsImage[0].gameObject.SetActive(true);
        }

        keyText.text = key;
        infoText.text = info;
    }
}
