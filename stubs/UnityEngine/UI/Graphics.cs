// Stand-in for the Unity engine's UI graphics (UnityEngine.UI): Graphic, Text, Image, RawImage. They keep what the code sets; nothing is drawn.
using System.Collections;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [System.NonSerialized] Coroutine fade;
        public Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => GetComponent<RectTransform>();

        /// <summary>Tweens the CanvasRenderer's alpha to the target over the duration, frame by frame; on an inactive object it jumps there.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var renderer = GetComponent<CanvasRenderer>();
            if (renderer == null) return;
            if (fade != null) StopCoroutine(fade);
            fade = null;
            if (renderer.alpha == alpha) return;
            if (!gameObject.activeInHierarchy) { renderer.alpha = alpha; return; }
            fade = StartCoroutine(Fade(renderer, renderer.alpha, alpha, duration, ignoreTimeScale));
        }

        static IEnumerator Fade(CanvasRenderer renderer, float from, float to, float duration, bool ignoreTimeScale)
        {
            for (float elapsed = 0; elapsed < duration; )
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                renderer.alpha = Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration));
                yield return null;
            }
            renderer.alpha = to;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic { public Texture texture { get; set; } }
}
