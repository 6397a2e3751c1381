/*
 * Serializable data holders for planar reflection setup: one groups the cameras and render texture
 * used for a reflection, the other holds tunable options with their default values. Neither holds
 * any logic, so Unity can serialize both as plain fields.
 */
using System;
using UnityEngine;

namespace PlanarReflections3
{
    [Serializable]
    public class InternalReflectionRenderer
    {
        public Camera refCamera;
        public RenderTexture assignedTexture;
        public Camera depthCamera;
    }

    [Serializable]
    public class ReflectionSettings
    {
        public ResolutionMode resolutionMode;
        public Vector2 explicitResolution = new Vector2(1024, 1024);
        public float resolutionDownscale = 0.5f;
        public ReflectionClipMode reflectionClipMode;
        public int targetFramerate;
        public bool useCustomComponents;
        public bool autoSynchComponents;
        /// <summary>
        /// Starts as an empty array rather than null, so code looping over it sees zero names by
        /// default.
        /// </summary>
        public string[] customComponentNames = new string[0];
        public float nearClipDistance = 0.05f;
        public float farClipDistance = 100;
        public bool customShadowDistance;
        public float shadowDistance = 25;
        public bool updateOnCastOnly;
        public RenderingPath renderingPath = RenderingPath.Forward;
        public int pixelLights = -1;
        public bool useMipMaps = true;
        public bool useAntialiasing;
        public bool usePostFX;
        public PostFXSettingsMode PostFXSettingsMode;
        /// <summary>
        /// LayerMask is a bitmask built from the int 1, so by default only bit 0 (layer 0) is set.
        /// </summary>
        public LayerMask reflectLayers = 1;
        public bool forceFloatOutput;
        public bool useDepth;
        public bool trackCamerasWithTag;
        public string CamerasTag = "MainCamera";
    }
}
