// The queued message box that GameManager.MessageBox.View shows: Yes runs the action of its type
// code, and either button closes it and frees GameManager's queue for the next box.
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxScript : MonoBehaviour
{
    public Text messageText;
    private int messageType;

    public void Setup(string text, int type)
    {
        messageText.text = text;
        messageType = type;
    }

    private void Update()
    {
        // Type 0 is the "scenes are loading" box that AddectiveSceneSwitch queues; it closes once
        // the additive scene has loaded.
        if (messageType == 0 && !GameManager.Instance.addectiveSceneLoading)
        {
            Close(GameManager.MessageBox.Status.No);
        }
    }

    /// <summary>
    /// Yes button. Each code runs the confirm method of the object that queued the box.
    /// </summary>
    public void YesButton()
    {
        switch (messageType)
        {
            case -1:
                // The delete question of an equipment item; DeleteItemConfirmYes does nothing when
                // no delete is pending.
                EquipmentManager equipmentManager = FindObjectOfType<EquipmentManager>();
                if (equipmentManager)
                {
                    equipmentManager.DeleteItemConfirmYes();
                }
                break;
            case 1:
                FindObjectOfType<EquipmentManager>().ResetAllSlot();
                break;
            case (int)FishingDatabase.MessageBoxType.YouWantSwitchSpawnPoint:
                FindObjectOfType<LocationMap>().Spawn();
                break;
            case 10:
                FindObjectOfType<PlayerTournamentItem>().DeleteConfirmYes();
                break;
            case 11:
                Singleton<SteamStorage>.Instance.GetCloudeSteamSaves();
                break;
            case 12:
                FindObjectOfType<SettingsManager>().ResetsSettingsToDefault();
                break;
        }
        Close(GameManager.MessageBox.Status.Yes);
    }

    public void NoButton()
    {
        Close(GameManager.MessageBox.Status.No);
    }

    private void Close(GameManager.MessageBox.Status status)
    {
        GameManager.Instance.lastMsgStatus = status;
        GameManager.Instance.DestroyMessageBoxList();
        Destroy(gameObject);
    }
}
