// Lookup helper: GameManager finds the scene's canvas through its FindObjectOfType.
using UnityEngine;

public class findGameObjectWithComponent : MonoBehaviour
{
}
