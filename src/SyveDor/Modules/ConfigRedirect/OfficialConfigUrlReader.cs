/*
 * Finds the configuration URL of the installed build by probing up to four candidate version files
 * in array order and returning the value from the first usable ConfigUrl= line. Any exception,
 * including one thrown while building the Unity paths, is logged as a warning and yields an empty
 * string, as does finding no usable line in any file.
 */
using System;
using System.IO;
using Calrovo.Client.Core.Logging;

namespace SyveDor.Modules.ConfigRedirect;

/// <summary>
/// Reads the official configuration URL that ships with the installed build from
/// <c>StreamingAssets/version</c>, whose line <c>ConfigUrl=&lt;url&gt;</c> names it.
/// </summary>
internal static class OfficialConfigUrlReader
{
    private const string Key = "ConfigUrl=";

    /// <summary>
    /// Tries the Unity streaming assets folder, the data folder, and the macOS bundle layouts
    /// relative to the application's base directory. Returns an empty string when none has the key.
    /// </summary>
    public static string Read(IBridgeLog log, string moduleId)
    {
        try
        {
            var candidates = new[]
            {
                Path.Combine(UnityEngine.Application.streamingAssetsPath, "version"),
                Path.Combine(UnityEngine.Application.dataPath, "StreamingAssets", "version"),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Contents", "Resources", "Data", "StreamingAssets", "version"),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dofus.app", "Contents", "Resources", "Data", "StreamingAssets", "version"),
            };
            foreach (var path in candidates)
            {
                if (!File.Exists(path)) continue;
                foreach (var raw in File.ReadAllLines(path))
                {
                    // Ordinal prefix match: the key must open the line with this exact casing, so
                    // an indented or differently cased line is ignored.
                    if (!raw.StartsWith(Key, StringComparison.Ordinal)) continue;
                    var url = raw.Substring(Key.Length).Trim();
                    // A line such as "ConfigUrl=   " trims to empty and is skipped, so the search
                    // goes on through later lines and later files.
                    if (url.Length > 0) return url;
                }
            }
        }
        catch (Exception ex) { log.Warn(moduleId, "Failed to read StreamingAssets/version: " + ex.Message); }
        return string.Empty;
    }
}
