// The map scene's camera that orbits the player's position.
using UnityEngine;

public class OrbitCameraByPlayer : MonoBehaviour
{
}
