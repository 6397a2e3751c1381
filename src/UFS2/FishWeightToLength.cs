using UnityEngine;

namespace UFS2
{
    /// <summary>
    /// Converts a fish weight to its length with the weight-length curve of that species in GameManager.
    /// </summary>
    public class FishWeightToLength : MonoBehaviour
    {
        public static FishWeightToLength Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public float ConvertWeightFishToLength(GameManager.FishSpecies species, float weight)
        {
            return GameManager.Instance.gameFish[(int)species].weightLengthCurve.Evaluate(weight);
        }
    }
}
