// Stand-in for the outline-effect asset's Outline component: keeps the outline colour it is given; nothing is drawn.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public Color OutlineColor { get; set; } = Color.white;
}
