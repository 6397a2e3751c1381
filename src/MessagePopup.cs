// The short message pop-up that GameManager.ShowMessagePopup instantiates and fills.
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : MonoBehaviour
{
    public Text msgText;
}
