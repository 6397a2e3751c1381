// Stand-in for the Unity engine's Sprite and TextMesh: plain holders of what the code sets. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value; }
    }
}
