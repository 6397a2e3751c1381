// The scene's weather controller that the scripts handlers look up.
using UnityEngine;

public class GameWeatherManager : MonoBehaviour
{
}
