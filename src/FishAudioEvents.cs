/*
 * Relays the global fish-hook notification to a UnityEvent assigned in the inspector, passing
 * along the transform it receives. It subscribes only while enabled, so a disabled instance does
 * not forward hooks.
 */
using UnityEngine;

public class FishAudioEvents : MonoBehaviour
{
    #region Fiches Events

    [Header("Fishes")]
    [Space(10)]
    public FFish.FishHookEvent OnFishHookUnityEvent;

    private void OnEnable()
    {
        FFish.OnFishHookUnityEventGlobal += OnFishHookUnity;
    }


    private void OnDisable()
    {
        FFish.OnFishHookUnityEventGlobal -= OnFishHookUnity;
    }

    #endregion

    private void Start()
    {
    }

    private void OnFishHookUnity(Transform transform)
    {
        if (OnFishHookUnityEvent != null) OnFishHookUnityEvent.Invoke(transform);
    }
}
