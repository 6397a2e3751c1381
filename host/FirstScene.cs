// The first scene's objects, created as the engine creates them from the scene file.
using UnityEngine;

static class FirstScene
{
    public static void Build()
    {
        FrameLoop.LoadFirstScene("Prezencyjna");
        new GameObject("MasterCodeLogging").AddComponent<MasterCodeLogging>();
        new GameObject("FPSCapper").AddComponent<FPSCapper>();
    }
}
