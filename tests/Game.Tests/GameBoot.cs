using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the game as the start does: the first scene's managers on a fresh save folder.</summary>
public static class GameBoot
{
    public static string SaveFolder { get; private set; }

    /// <summary>A fresh start, with its own empty save folder.</summary>
    public static void Start() => Start(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));

    /// <summary>A start on the given save folder (a second run finds what the first wrote there).</summary>
    public static void Start(string saveFolder)
    {
        SaveFolder = saveFolder;
        Directory.CreateDirectory(saveFolder);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", saveFolder);
        FrameLoop.Reset();
        FirstScene.Build();
        FrameLoop.Run(10);
    }
}
