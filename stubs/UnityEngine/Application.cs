/*
 * Stand-in for the engine's Application, not the engine: dataPath can be set, Quit ends the process.
 */
using System;
using System.IO;

namespace UnityEngine;

public static class Application
{
    public static string dataPath { get; set; } = AppContext.BaseDirectory;

    public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

    public static void Quit() => Environment.Exit(0);
}
