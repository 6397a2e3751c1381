// The info bar shown under an equipment slot button.
using UnityEngine;
using UnityEngine.UI;

public class SlotInfoBarScript : MonoBehaviour
{
    public Text infoBarText;
}
