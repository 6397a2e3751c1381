/*
 * Copies the current player's saved set names into the texts array and pushes them onto the
 * EquipmentManager's custom-name labels. This runs on Start, on each enable, and whenever another
 * script calls RefreshNames.
 */
using UnityEngine;
public class DisplaySetName : MonoBehaviour
{
    [SerializeField]
    private int SetIndex;
    public string[] texts;
    private EquipmentManager equipmentManager;

    private void Start()
    {
        RefreshNames();
        print("Start Refresh Set Name " + SetIndex.ToString());
        SetTextsToSetNames();
    }

    public void OnEnable()
    {
        RefreshNames();
        print("Enable Refresh Set Name " + SetIndex.ToString());
    }

    public void RefreshNames()
    {
        equipmentManager = FindObjectOfType<EquipmentManager>();
        SetTextsToSetNames();
        // Index i is used on both arrays, so texts needs at least as many entries as
        // CustomNamesText, and SetNames at least as many as texts.
        for (int i = 0; i < equipmentManager.CustomNamesText.Length; i++)
        {
            equipmentManager.CustomNamesText[i].text = texts[i];
        }
    }

    private void SetTextsToSetNames()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i] = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().SetNames[i];
        }
    }
}
