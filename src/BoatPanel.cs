// The boat's HUD panel; Boat tells it which boat it shows.
using UnityEngine;

public class BoatPanel : MonoBehaviour
{
    [HideInInspector]
    public Boat currntBoat;
}
