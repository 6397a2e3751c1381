// The residence's audio events, one of AudioEventController's child components.
using UnityEngine;

public class ResidenceAudioEvents : MonoBehaviour
{
}
