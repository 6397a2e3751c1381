// Stand-in for TextMeshPro (TMPro): text components that keep what the code sets. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] string m_text = "";
        public string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
