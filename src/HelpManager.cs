/*
 * Runs a help screen: on start it shows the player header and content mask only when an
 * FScriptsHandler instance or a Residence object exists, silences this camera's AudioListener when
 * the scene has more than one, opens the page for the current controller type, and shows the
 * first-start panel when player data asks for it. ShowContent switches pages by index, with
 * HelpContents and CategoryButtonHover paired by position.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
    public Image mainContentMaskImage;
    public Camera mCamera;
    public PlayerHeader playerHeader;
    public Hover[] CategoryButtonHover;
    public Transform[] HelpContents;
    public Scrollbar scrollbar;
    public GameObject FirstStartPanel;

	void Start()
    {
        if (FScriptsHandler.Instance != null )
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
        }
        else if (FindObjectOfType<Residence>() != null)
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
        }
        else
        {
            playerHeader.gameObject.SetActive(false);
            mainContentMaskImage.enabled = false;
        }

        // With several active listeners in the scene, this camera's one is turned off.
        if (FindObjectsOfType<AudioListener>().Length > 1)
        {
            mCamera.GetComponent<AudioListener>().enabled = false;
        }


        if (GameManager.Instance.controllerType == GameManager.ControllerType.KeyboardMouse)
        {
            ShowContent(0);
        }
        else
        {
            ShowContent(1);
        }

        if (GameManager.Instance._playerData.startHelpPanelViaStart)
        {
            FirstStartPanel.SetActive(true);
            // The checkbox starts unticked whenever the panel opens this way.
            FirstStartPanel.GetComponentInChildren<CheckBox>().ison = false;
        }
        else {
            FirstStartPanel.SetActive(false);
        }
    }

    public void SetToggleFirstStartPanel()
    {
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().HideStartHelpPanel = FirstStartPanel.GetComponentInChildren<CheckBox>().ison;
        Debug.Log("Disabled on help on start");


    }

   

    public void ShowContent(int index)
    {
        // The scroll position is reset even when the index is rejected below.
        scrollbar.value = 1;

        // An out-of-range index leaves the current page and selection unchanged.
        if (index >= HelpContents.Length)
            return;

        // CategoryButtonHover must hold at least as many entries as HelpContents, since both are
        // read at each i.
        for (int i = 0; i < HelpContents.Length; i++)
        {
            HelpContents[i].gameObject.SetActive(false);
            CategoryButtonHover[i].isSelected = false;

        }

        HelpContents[index].gameObject.SetActive(true);
        CategoryButtonHover[index].isSelected = true;
    }
}
