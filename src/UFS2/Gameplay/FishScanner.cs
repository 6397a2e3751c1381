/*
 * Looks ahead of a fish only when its owner calls ScannerUpdate, since nothing here runs on a
 * per-frame loop. Each hit is reported through OnHit with a HitType and kept in LastHit for later
 * reads.
 */
using System;
using UnityEngine;

namespace UFS2.Gameplay
{
    
    public class FishScanner : MonoBehaviour
    {
        public enum HitType { none, wall, water, waypoint, bait, fish }

        public event Action<HitType, RaycastHit> OnHit;

        public RaycastHit LastHit;

        float sphereRadius => sphereRadius;

        
        private float seeDistance = 15f;

        public void ScannerUpdate()
        {
            var radius = 1.5f;
            var layerMask = LayerMask.GetMask(Definitions.Layers.BaitLure);
            RaycastHit hit;
            // Only the BaitLure layer is cast against, up to 15 units along forward. Without a
            // hit, LastHit keeps its previous value and no event fires.
            if (Physics.SphereCast(transform.position, radius, transform.forward, out hit, seeDistance, layerMask))
            {
                var type = HitType.none;

                // The checks run in order and later matches override earlier ones; the type stays
                // none when nothing matches.
                if (hit.transform.CompareTag(Definitions.Tags.BaitLure))
                    type = HitType.bait;
                if (hit.transform.CompareTag(Definitions.Tags.FishTarget))
                    type = HitType.waypoint;
                if (hit.transform.gameObject.layer == LayerMask.GetMask(Definitions.Layers.WaterObject))
                    type = HitType.wall;

                LastHit = hit;
                OnHit?.Invoke(type, hit);
            }
        }

        public void DeepCheckerRaycast()
        {
            var distance = float.PositiveInfinity; 
            var offsetFromOrigin = 0.5f;
            int layerMask = LayerMask.GetMask("Water");
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.down,
                out hit, distance, layerMask))
            {
                _ = hit.distance;
            }
        }

        public void WaterCheckerRaycast()
        {
           
        }
        void OnDrawGizmos()
        {
        }
    }
}
