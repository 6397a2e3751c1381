using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the tackle a fish takes (FLure). HideRenderer hides the tackle while it sits in a fish's
/// jaw and ShowRenderer shows it again.
/// </summary>
public class HookBaitLureBase : MonoBehaviour
{
    private Renderer[] tackleRenderers;

    public void HideRenderer() => SetRenderersEnabled(false);

    public void ShowRenderer() => SetRenderersEnabled(true);

    /// <summary>
    /// The renderers are collected on the first call, and only those enabled then, so a renderer
    /// that started hidden is never shown.
    /// </summary>
    private void SetRenderersEnabled(bool value)
    {
        tackleRenderers ??= GetComponentsInChildren<Renderer>().Where(r => r.enabled).ToArray();

        foreach (var r in tackleRenderers)
            if (r != null)
                r.enabled = value;
    }
}
