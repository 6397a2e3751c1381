/*
 * Shows this object's Image only while GameManager's controller type equals the chosen one,
 * checked each frame and toggled only when the state must change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowImageByControl : MonoBehaviour
{
    public GameManager.ControllerType showIfControlType;
    private Image currentImage;


    void Start()
    {
        // Update uses this without a null check, so an Image must sit on the same object.
        currentImage = GetComponent<Image>();
    }
    // Update is called once per frame
    void Update()
    {

        if (showIfControlType == GameManager.Instance.controllerType)
        {
            if (!currentImage.enabled)
            {
                currentImage.enabled = true;
            }
        }
        else 
        {
            if (currentImage.enabled)
            {
                currentImage.enabled = false;
            }
        }
    }
}
