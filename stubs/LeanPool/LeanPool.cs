// Stand-in for Lean Pool (object pooling): a spawn is a fresh clone of the prefab.
using UnityEngine;

namespace Lean.Pool
{
    public static class LeanPool
    {
        public static GameObject Spawn(GameObject prefab, Transform parent = null, bool worldPositionStays = false) =>
            Object.Instantiate(prefab, parent, worldPositionStays);
    }
}
