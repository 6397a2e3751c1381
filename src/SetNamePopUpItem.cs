/*
 * Edits one set's custom name. The save button stays disabled while the input is empty, and saving
 * writes the input into the saved SetNames, refreshes DisplaySetName and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
public class SetNamePopUpItem : MonoBehaviour
{
    [SerializeField]
    private InputField inputField;
    private DisplaySetName displaySetName;
    [SerializeField]
    private Button saveButton;
    public Text customNameText;
    public int SetID;


    private void Start()
    {
        // Uses the first DisplaySetName found in the scene, and SetCustomName needs one to exist.
        displaySetName = FindObjectOfType<DisplaySetName>();
    }
    private void Update()
    {
        if (string.IsNullOrEmpty(inputField.text))
        {
            saveButton.interactable = false;
        }
        else
        {
            saveButton.interactable = true;
        }
    }

    public void SetCustomName()
    {
        GameManager.PlayerData.CPlayer playerData = GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex];

        // SetID starts at 1, so SetID 1 writes SetNames[0].
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().SetNames[SetID - 1] = inputField.text;
        displaySetName.RefreshNames();
        print("Refresh Set Name " + SetID.ToString());
        Destroy(gameObject);
    }

    public void ClosePopUp()
    {
        Destroy(gameObject);
    }
}
