using System.Collections.Generic;
using UnityEngine;
using static GameManager;

namespace UFS2.ScriptableObjects
{
    [CreateAssetMenu(fileName = "FishData", menuName = "Data/FishData")]
    public class FishData : ScriptableObject
    {
        public int ID;
        public string Name;
        public GameManager.FishSpecies Species;
        public FishMoveSpeed MoveSpeedType;
        public FishBehaviourType BehaviourType;
        public float Weight = 0.2f;
        public float WeightMax;
        public FishDeepType FishDeepType;
        public float MoveSpeed;
        public float MoveMaxSpeed;
        //Can be dash with this multiplier
        public float MoveSpeedDashMultiplier;
        public float RotateSpeed = 15;
        public float Strenght = 1;
        public float StaminaMax = 1;
        private float attackAgresive = 2.5f;
        public GameObject[] PrefabModels;
        public float CashReward;
        public int RankingPointReward;

        #region < FISHTING SETTING >
        [Header("Fighting setting")]
        //Variable tuning
        public int JumpRatio;
        public int DiveRatio;
        public int SwimToSurfaceRatio;
        public int SwimIntoHideoutRatio;
        public int SwimInDifferentDirectionsRatio;
        public int StickToBottomRatio;
        public int EnergyBurstRatio;

        [SerializeField, Tooltip("How many stamina drop per seconds")] private float staminaDropRate;

        #endregion

        /// <summary>
        /// Each entry becomes one curve key: x is weight, y is length.
        /// </summary>
        public Vector2[] weightLenghtValues;
        public AnimationCurve weightLengthCurve;
        public string[] modelPath;
        public string[] imagePath;
        public string[] modelTrophyPath;

        public List<AcceptFishBait> acceptFishBaits;
        public List<AcceptFishBait> acceptFishLures;

        #region <FISH RESOURCE>

        /// <summary>
        /// Recommend use in trophy shelf need optimize RAM, Load texture can be big by text contain many fish Icons
        /// </summary>
        /// <param name="index">Current Icon index</param>
        /// <returns></returns>
        public Sprite GetIconImage(int index)
        {
            // Path is relative to a Resources folder; a missing asset yields null.
            return Resources.Load<Sprite>("Icons/Fish/" + imagePath[index]);
        }
        public float ConvertWeightFishToLength(float weight)
        {
            // Returns 0 while the curve has no keys, so SetupCurvesWeight must run first.
            return weightLengthCurve.Evaluate(weight);
        }
        /// <summary>
        /// REQUIRED CALL IN AWAKE BECAUSE THE CURVES DOES NOT SAVE
        /// </summary>
        public void SetupCurvesWeight()
        {
            // Clearing first lets repeated calls rebuild the curve from weightLenghtValues instead
            // of adding keys on top of the previous ones.
            weightLengthCurve.keys = null;
            for(int i =0;i< weightLenghtValues.Length;i++)
            {
                weightLengthCurve.AddKey(weightLenghtValues[i].x,weightLenghtValues[i].y);
            }
        }
        public Vector3 GetFishScale(float weight)
        {
            // Length is scaled down to a uniform model scale; a length of 54 gives about 0.999.
            float length = weightLengthCurve.Evaluate(weight) * 0.0185f;
            return Vector3.one * length;
        }
        public GameObject GetTrophyModelPrefab(float weight)
        {
            if (weight > WeightMax)
                weight = WeightMax;

            // Splits 0..WeightMax into equal buckets, one per trophy model; with WeightMax 10 and
            // 4 paths, weight 6 picks index 2.
            float weightRange = WeightMax / modelTrophyPath.Length;

            int index = (int)(weight / weightRange);
            // Weight equal to WeightMax divides to the array length, so it is pulled back to the
            // last model.
            if (index >= modelTrophyPath.Length)
                index = modelTrophyPath.Length - 1;
            return Resources.Load("GameItemsPrefabs/Fish Trophies/" + modelTrophyPath[index]) as GameObject;
        }
        /// <summary>
        /// name startwith Load because the resource always have many methods use in diferrent parts game
        /// </summary>
        /// <param name="weight">Output weight fish that load</param>
        /// <returns>GameObject Model</returns>
        public GameObject LoadFishResource(out float weight)
        {
            // Unity's float Range includes the max, so the clamp in GetFishModel can be reached.
            var random = Random.Range(0f, WeightMax);
            weight = random;
            return GetFishModel(random);
        }
        private GameObject GetFishModel(float weight)
        {
            if (weight > WeightMax)
                weight = WeightMax;

            float weightRange = WeightMax / modelPath.Length;

            int index = (int)(weight / weightRange);
            if (index >= modelPath.Length)
                index = modelPath.Length - 1;
            return Resources.Load("GameItemsPrefabs/Fish/" + modelPath[index]) as GameObject;
        }
        /// <summary>
        /// name startwith Load because the resource always have many methods use in diferrent parts game
        /// </summary>
        /// <param name="weight">Float weight fish that load</param>
        /// <returns>GameObject Model</returns>
        public GameObject LoadFishResource(float weight)
        {
            return GetFishModel(weight);
        }
        public Sprite GetFishIcon(float weight)
        {
            if (weight > WeightMax)
                weight = WeightMax;

            // Buckets use modelPath's length, so imagePath needs at least as many entries.
            float weightRange = WeightMax / modelPath.Length;

            int index = (int)(weight / weightRange);
            if (index >= modelPath.Length)
                index = modelPath.Length - 1;

            return GetIconImage(index);       
        }
        #endregion
        public string GetFishName()
        {
            return GameManager.GetFishNameFromSpecies(Species);
        }
    }
}
