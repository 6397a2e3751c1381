// Stand-in for KWS (water system): the water object, its settings profile and the objects that disturb the surface.
// Nothing is rendered or simulated: the surface is flat at the water object's height.
using UnityEngine;

namespace KWS
{
    public class WaterSystem : MonoBehaviour
    {
        public enum WaterTab { All }

        public WaterSystemScriptableData Settings;

        /// <summary>Applies the settings to the renderer; nothing is rendered here.</summary>
        public void ForceUpdateWaterSettings(WaterTab tab) { }

        /// <summary>True when the sphere reaches below the surface of some water object.</summary>
        public static bool IsSphereUnderWater(Vector3 position, float radius)
        {
            foreach (var water in FindObjectsOfType<WaterSystem>())
                if (position.y - radius < water.transform.position.y) return true;
            return false;
        }
    }

    public class WaterSystemScriptableData : ScriptableObject { }

    public class KWS_InteractWithWater : MonoBehaviour
    {
        public float StrengthMultiplier = 1f;
    }
}
