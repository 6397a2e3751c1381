// The profile screen: the button that fetches the cloud saves, and one name label per profile slot.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileCreation : MonoBehaviour
{
    public Button getCloudeButton;
    public Text[] profileSlotNames;

    /// <summary>
    /// Writes each saved profile's name into its slot; a slot with no profile is left blank.
    /// </summary>
    public void ShowProfileSlots()
    {
        List<SaveDataManager.SavePlayerDataClass> profiles = Singleton<SaveDataManager>.Instance.PlayerData;
        for (int i = 0; i < profileSlotNames.Length; i++)
        {
            profileSlotNames[i].text = i < profiles.Count ? profiles[i].PlayerName : "";
        }
    }
}
