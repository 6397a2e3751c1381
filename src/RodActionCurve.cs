using UnityEngine;

/// <summary>
/// The bend curve of one rod action (slow, medium, fast, extra fast), handed out by
/// FScriptsHandler.GetRodActionCurve.
/// </summary>
[CreateAssetMenu(fileName = "RodActionCurve", menuName = "Data/RodActionCurve")]
public class RodActionCurve : ScriptableObject
{
    public AnimationCurve curve;
}
