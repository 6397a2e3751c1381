// A UI check box; a click flips ison, which its owner reads (HelpManager's "don't show again").
using UnityEngine;

public class CheckBox : MonoBehaviour
{
    public bool ison;

    /// <summary>
    /// Click handler of the box.
    /// </summary>
    public void Toggle()
    {
        ison = !ison;
    }
}
