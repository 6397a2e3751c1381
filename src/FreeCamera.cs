// The free-flying camera that PlayerManager spawns at the player's point.
using UnityEngine;

public class FreeCamera : MonoBehaviour
{
}
