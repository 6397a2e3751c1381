// The start: does the engine's part only. It builds the first scene's objects, as the engine would from the
// scene file, then runs the frame loop for the number of frames given on the command line.
using System;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int frames = args.Length > 0 && int.TryParse(args[0], out var n) ? n : 300;
        FirstScene.Build();
        FrameLoop.Run(frames);
        Console.WriteLine($"[host] ran {Time.frameCount} frames ({Time.time:F1} s of game time)");
        return 0;
    }
}
