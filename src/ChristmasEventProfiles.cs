/*
 * Resets one profile's stored Christmas event data, picked by its index in the array.
 */
using UnityEngine;

public class ChristmasEventProfiles : MonoBehaviour
{
    [SerializeField] private ChristmasPlayerData[] christmasPlayerData;

    public void ResetProfileChristmasEvent(int index) => christmasPlayerData[index].ResetValues();
}
