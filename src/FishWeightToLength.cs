using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns a fish's weight (kg) into its length (cm) with the weight-length relation W = a·L^b of its
/// species (W in grams, L in cm). A species missing from the list uses DefaultA and DefaultB.
/// </summary>
public class FishWeightToLength : MonoBehaviour
{
    [Serializable]
    public class SpeciesLength
    {
        public GameManager.FishSpecies species;
        public float a = 0.01f;
        public float b = 3f;
    }

    public static FishWeightToLength Instance;

    public List<SpeciesLength> speciesLengths = new List<SpeciesLength>();
    public float DefaultA = 0.01f;
    public float DefaultB = 3f;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// For example, 1 kg with a = 0.01 and b = 3 gives (1000 / 0.01)^(1/3) ≈ 46.4 cm.
    /// </summary>
    public float ConvertWeightFishToLength(GameManager.FishSpecies species, float weight)
    {
        var entry = speciesLengths.Find(s => s.species == species);
        float a = entry != null ? entry.a : DefaultA;
        float b = entry != null ? entry.b : DefaultB;
        return Mathf.Pow(weight * 1000f / a, 1f / b);
    }
}
