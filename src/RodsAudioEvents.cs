// The rods' audio events, one of AudioEventController's child components.
using UnityEngine;

public class RodsAudioEvents : MonoBehaviour
{
}
