using UnityEngine;

/// <summary>
/// Water queries of the fish, tackle and camera code. The surface is the flat level of the scene's
/// water, the object tagged "Water" (the same one WaterDisplacementObject reads).
/// </summary>
public static class GameWaterSystem
{
    /// <summary>
    /// False, with a level of 0, when the scene has no water.
    /// </summary>
    public static bool FindWaterLevelAtLocation(Vector3 position, out float waterLevel)
    {
        GameObject water = GameObject.FindGameObjectWithTag("Water");
        waterLevel = water ? water.transform.position.y : 0f;
        return water;
    }

    public static bool IsPositionUnderWater(Vector3 position)
    {
        return FindWaterLevelAtLocation(position, out float waterLevel) && position.y < waterLevel;
    }

    /// <summary>
    /// Distance below the surface: positive under water, negative above it, 0 without water.
    /// </summary>
    public static float GetDepth(Vector3 position)
    {
        return FindWaterLevelAtLocation(position, out float waterLevel) ? waterLevel - position.y : 0f;
    }
}
