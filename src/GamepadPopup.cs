// The pop-up InputManager shows when a gamepad is connected or disconnected.
using UnityEngine;
using UnityEngine.UI;

public class GamepadPopup : MonoBehaviour
{
    public Text messageText;

    public void ShowGamepadPopup(string message)
    {
        messageText.text = message;
    }
}
