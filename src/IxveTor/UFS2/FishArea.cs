using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UFS2.ScriptableObjects;

namespace IxveTor.UFS2
{
    /// <summary>
    /// One water area under FishTargetBaker: the colliders whose volume is baked into target points,
    /// an optional point spacing of its own, and the spawn weight of the fish listed for it.
    /// </summary>
    public class FishArea : MonoBehaviour
    {
        [Serializable]
        public class FishInArea
        {
            public FishData fishData;
            public float spawnWeight = 1f;
        }

        public Collider[] Area;
        /// <summary>
        /// Above 0 it replaces the baker's pointSpacing in this area.
        /// </summary>
        public float PointSpacingOverride;
        public List<FishInArea> FishInAreaList = new List<FishInArea>();

        /// <summary>
        /// Drops missing colliders. With none left, the colliders on this object are the area.
        /// </summary>
        public void Validate()
        {
            Area = (Area ?? new Collider[0]).Where(c => c != null).ToArray();
            if (Area.Length == 0)
            {
                Area = GetComponents<Collider>();
            }
        }
    }
}
