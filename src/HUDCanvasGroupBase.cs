// Base of the HUD bite pointers: shows and hides the element by fading its canvas group.
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class HUDCanvasGroupBase : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    [HideInInspector] public RectTransform rectTransform;
    [HideInInspector] public Vector2 originalSizeDelta;

    private Coroutine fade;
    private float fadeTarget;

    private void Awake()
    {
        canvasGroup = canvasGroup ? canvasGroup : GetComponent<CanvasGroup>();
        rectTransform = GetComponent<RectTransform>();
        originalSizeDelta = rectTransform.sizeDelta;
    }

    public void SetOn(float duration, Ease ease = Ease.Linear)
    {
        FadeTo(1f, duration, ease);
    }

    public void SetOff(float duration, Ease ease = Ease.Linear)
    {
        FadeTo(0f, duration, ease);
    }

    /// <summary>
    /// A zero duration sets the alpha at once. A call toward the alpha already being faded to, or
    /// already reached, does not restart the fade, so callers may repeat it every frame.
    /// </summary>
    private void FadeTo(float alpha, float duration, Ease ease)
    {
        if (fade != null)
        {
            if (fadeTarget == alpha && duration > 0f) return;
            StopCoroutine(fade);
            fade = null;
        }
        if (duration <= 0f || !isActiveAndEnabled)
        {
            canvasGroup.alpha = alpha;
            return;
        }
        if (canvasGroup.alpha == alpha) return;

        fadeTarget = alpha;
        fade = StartCoroutine(Fade(canvasGroup.alpha, alpha, duration, ease));
    }

    private IEnumerator Fade(float from, float to, float duration, Ease ease)
    {
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            float k = t / duration;
            canvasGroup.alpha = Mathf.LerpUnclamped(from, to, ease == Ease.InCubic ? k * k * k : k);
            yield return null;
        }
        canvasGroup.alpha = to;
        fade = null;
    }
}
