// Stand-in for Ultimate Water System (UltimateWater): the water object's planar reflection settings, the interactive
// component that makes ripples, and the destroy helper. Nothing is rendered or simulated.
using System;
using UnityEngine;

namespace UltimateWater
{
    public class Water : MonoBehaviour
    {
        public WaterPlanarReflection PlanarReflection = new WaterPlanarReflection();
    }

    [Serializable]
    public class WaterPlanarReflection
    {
        public LayerMask ReflectionMask = ~0;
        public bool RenderShadows = true;
    }

    public class WaterInteractive : MonoBehaviour
    {
        public float Multiplier = 1f;
    }

    public static class Utilities
    {
        public static void Destroy(UnityEngine.Object obj) => UnityEngine.Object.Destroy(obj);
    }
}
