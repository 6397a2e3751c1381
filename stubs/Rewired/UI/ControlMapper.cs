// Stand-in for Rewired's Control Mapper (rebinding screen): its window, which the game looks for while it is open.
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
    public class Window : MonoBehaviour { }
}
