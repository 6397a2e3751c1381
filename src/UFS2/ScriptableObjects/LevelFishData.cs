using System;
using System.Collections.Generic;
using UnityEngine;

namespace UFS2.ScriptableObjects
{
    /// <summary>
    /// The fish of one level: how many FishSpawner makes at the start, which species with which
    /// weight range, and the distances at which FishEntityManager draws and culls them.
    /// </summary>
    [CreateAssetMenu(fileName = "LevelFishData", menuName = "Data/LevelFishData")]
    public class LevelFishData : ScriptableObject
    {
        [Serializable]
        public class FishSetting
        {
            public FishData FishData;
            /// <summary>
            /// Weight range of this species in the level: x minimum, y maximum.
            /// </summary>
            public Vector2 Weight;
        }

        public int StartCount;
        public float DrawDistance;
        public float CullDistance;
        public List<FishSetting> FishesSetting;

        /// <summary>
        /// Every entry of the table has the same chance, so a species listed twice comes twice as
        /// often.
        /// </summary>
        public FishSetting GetRandomFishDataToSpawn()
        {
            return FishesSetting[UnityEngine.Random.Range(0, FishesSetting.Count)];
        }
    }
}
