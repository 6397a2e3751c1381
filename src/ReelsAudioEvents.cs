// The reels' audio events, one of AudioEventController's child components.
using UnityEngine;

public class ReelsAudioEvents : MonoBehaviour
{
}
