using UFS2.Gameplay;
using UnityEngine;

/// <summary>
/// Fight tuning read by FishFightState through FScriptsHandler. The tug of a fish is its weight
/// times its species' Strenght times the multiplier of the fight phase, and the time its stamina
/// lasts grows with its weight and its species' StaminaMax.
/// </summary>
[CreateAssetMenu(fileName = "FishFightData", menuName = "Data/FishFightData")]
public class FishFightData : ScriptableObject
{
    [Tooltip("Tug at full stamina, per kg of fish")]
    public float ActiveFightTugging = 1f;
    [Tooltip("Tug as stamina runs out, per kg of fish")]
    public float WeakFightTugging = 0.5f;
    [Tooltip("Tug once stamina is gone, per kg of fish")]
    public float ExhaustedTugging = 0.1f;
    [Tooltip("Seconds of stamina of any fish")]
    public float FightTimeBase = 10f;
    [Tooltip("Seconds of stamina added per kg of fish")]
    public float FightTimePerKg = 5f;

    public float GetTuggingForceActiveFight(FishEntity fish) => GetTugging(fish, ActiveFightTugging);

    public float GetTuggingForceWeakFight(FishEntity fish) => GetTugging(fish, WeakFightTugging);

    public float GetTuggingForceExhausted(FishEntity fish) => GetTugging(fish, ExhaustedTugging);

    /// <summary>
    /// For example, a 2 kg fish with StaminaMax 1 lasts 10 + 2 × 5 = 20 s.
    /// </summary>
    public float GetFightTime(FishEntity fish) => (FightTimeBase + FightTimePerKg * fish.Weight) * fish.Data.StaminaMax;

    float GetTugging(FishEntity fish, float perKg) => fish.Weight * fish.Data.Strenght * perKg;
}
