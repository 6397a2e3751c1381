// Stand-in for Beautify (camera post effects): the depth of field settings the game sets. Nothing is rendered.
using UnityEngine;

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
        static Beautify current;
        /// <summary>The scene's Beautify component.</summary>
        public static Beautify instance => current ? current : current = FindObjectOfType<Beautify>();

        public bool depthOfField;
        public Transform depthOfFieldTargetFocus;
        public bool depthOfFieldAutofocus;
        public float depthOfFieldFocusSpeed = 1f;
        public float depthOfFieldFocalLength = 0.05f;
        public float depthOfFieldAperture = 2.8f;
        public bool depthOfFieldForegroundBlur = true;
        public float depthOfFieldForegroundDistance = 0.25f;
        public bool depthOfFieldBokeh = true;
        public int depthOfFieldDownsampling = 2;
        public int depthOfFieldMaxSamples = 4;
    }
}
