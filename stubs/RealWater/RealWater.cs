// Stand-in for the RealWater asset's core (interactive water planes): the planes' simulation grid, which keeps the
// disturbances put into it, their pause state and settings, the speed manager and the input stroke record.
// No wave is simulated or drawn.
using System;
using UnityEngine;

/// <summary>What input scripts ask of a water plane ("RealWater Plane"): its grid and state.</summary>
public abstract class RealWaterInterface : MonoBehaviour
{
    [SerializeField] protected int rows = 128, cols = 128;
    /// <summary>Width of the border band of the grid that takes no input.</summary>
    [SerializeField] int borderRadius = 2;
    [SerializeField] bool fullPlaneSim, collisionCulling, ambientMode;
    [SerializeField] float exitPauseDelay, interPlanePauseDelay;
    public float Speed;

    bool paused;
    Vector2 inputPos;
    int[,] buffer;

    /// <summary>Makes the grid anew at the plane's size, undisturbed.</summary>
    public virtual void Reset() => buffer = new int[rows, cols];

    public int GetRows() => rows;
    public int GetCols() => cols;
    public int GetBR() => borderRadius;
    public float GetSpeed() => Speed;
    public bool GetPaused() => paused;
    public bool GetVisibility() => isActiveAndEnabled;
    public bool IsFullPlaneSim() => fullPlaneSim;
    public bool GetCollisionCulling() => collisionCulling;
    public bool GetAmbientMode() => ambientMode;
    public float GetExitPauseDelay() => exitPauseDelay;
    public float GetInterPlanePauseDelay() => interPlanePauseDelay;
    public void Play() => paused = false;
    public void Pause() => paused = true;

    /// <summary>Where the simulated area of a plane that isn't simulated whole is centred (row, column).</summary>
    public void SetInputPos(Vector2 pos) => inputPos = pos;

    /// <summary>Adds the force to the grid cell; a cell outside the grid takes nothing.</summary>
    public void DisturbBufferAt(int row, int col, int force, bool smooth = true)
    {
        if (buffer == null || buffer.GetLength(0) != rows || buffer.GetLength(1) != cols) Reset();
        if (row < 0 || col < 0 || row >= rows || col >= cols) return;
        buffer[row, col] += force;
    }
}

/// <summary>A water plane whose mesh is displaced.</summary>
public class RealWater : RealWaterInterface
{
    public enum Quality { VeryLow, Low, Medium, High, VeryHigh, Extreme }

    [Serializable] public class InputSmoothing { public int BlurRadius; public int SmoothingLevel; }
    [Serializable] public class Rain { public bool RainEnabled; public float RainSpeed; public float RainForce; }

    public Quality quality;
    public InputSmoothing InputSmoothingSettings = new InputSmoothing();
    public Rain RainSettings = new Rain();
    public float WaveHeight;
}

/// <summary>A water plane drawn through a normal map: the grid is the size of the map.</summary>
public class RealWaterNormalMap : RealWaterInterface
{
    [Serializable] public class Obstructions { public bool ObstructionsEnabled; }
    [Serializable] public class ObstructionTextures { public bool ObstructionTexturesEnabled; }
    [Serializable] public class Simulation { public int simSize; }

    public Texture2D normalMap;
    public float Damping;
    public Obstructions obstructionSettings = new Obstructions();
    public ObstructionTextures obstructionTextureSettings = new ObstructionTextures();
    public Simulation simulationSettings = new Simulation();

    public override void Reset()
    {
        if (normalMap != null) { rows = normalMap.height; cols = normalMap.width; }
        base.Reset();
    }
}

/// <summary>Sets the simulation speed of every water plane.</summary>
public class RealWaterSpeedManager : MonoBehaviour
{
    float speed;

    public float Speed
    {
        get => speed;
        set { speed = value; foreach (var plane in FindObjectsOfType<RealWaterInterface>()) plane.Speed = value; }
    }

    /// <summary>Rescans the colliders and collision nodes to pace; with no simulation there is nothing to pace.</summary>
    public void FindColliders() { }
    public void FindCollisionNodes() { }
}

/// <summary>One input's stroke: the last two grid points with the plane of each, which slot comes next, and whether
/// the next point starts a new stroke.</summary>
public class RWInput
{
    int x1, x2, y1, y2, plane1, plane2;
    bool firstPoint = true, firstInput = true;

    public int GetX1() => x1;
    public int GetX2() => x2;
    public int GetY1() => y1;
    public int GetY2() => y2;
    public int GetPlane1() => plane1;
    public int GetPlane2() => plane2;
    public bool GetFirstPoint() => firstPoint;
    public bool GetFirstInput() => firstInput;
    public void SetX1(int x) => x1 = x;
    public void SetX2(int x) => x2 = x;
    public void SetY1(int y) => y1 = y;
    public void SetY2(int y) => y2 = y;
    public void SetPlane1(int id) => plane1 = id;
    public void SetPlane2(int id) => plane2 = id;
    public void SetFirstPoint(bool NewFirstPoint) => firstPoint = NewFirstPoint;
    public void SetFirstInput(bool NewFirstInput) => firstInput = NewFirstInput;
}
