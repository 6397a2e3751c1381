// The cast power bar: shows the power the player sets, and compares it with the target of a near cast.
using UnityEngine;
using UnityEngine.UI;

public class CanvasThrowingBar : MonoBehaviour
{
    public Image barImage;

    [HideInInspector] public float barValue;
    [HideInInspector] public float barMinValue;
    private float targetValue;

    private void Update()
    {
        barImage.fillAmount = barValue;
    }

    /// <summary>
    /// Sets the near-cast target (0..1 of the bar) and returns how far the power misses it, in
    /// percent of the bar: positive past the target, negative short of it.
    /// </summary>
    public float SetTargetBar(float target)
    {
        targetValue = target;
        return (barValue - targetValue) * 100f;
    }

    /// <summary>
    /// Returns the power the bar stopped at.
    /// </summary>
    public float Stop()
    {
        return barValue;
    }
}
