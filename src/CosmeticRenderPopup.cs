/*
 * Closing clears CharCreationUIManager.RenderPopUp before destroying the pop-up, which lets
 * CosmeticItem open another and re-enables the buy button in CosmeticHover.
 */
using UnityEngine;
using UnityEngine.UI;

public class CosmeticRenderPopup : MonoBehaviour
{
    private CharCreationUIManager charCreation;
    public Image backgroundImage;
    public Image renderImage;

    void Start()
    {
        charCreation = FindObjectOfType<CharCreationUIManager>();
    }

    public void ClosePopUp()
    {
        charCreation.RenderPopUp = null;
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
