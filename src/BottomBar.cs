// The menu's bottom bar; its loading panel is shown while shop and tournament lists load.
using UnityEngine;

public class BottomBar : MonoBehaviour
{
    public GameObject LoadingStuffPanel;
}
