/*
 * The build catalogue: a line a build, tab-separated: metadata SHA-256 (hex), version, optional disabled reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PacketCapture.Core.Hooks;

/// <summary>
/// Parses the embedded catalogue into a hash-keyed map with case-insensitive keys and wraps it in a
/// gate. A build passes only when its entry has no disabled reason, and an unknown hash gets a
/// made-up entry that is disabled.
/// </summary>
public sealed record BuildEntry(string Version, string? DisabledReason);

public sealed record BuildCheck(BuildEntry Build)
{
    public bool Allowed => Build.DisabledReason is null;

    public string? DisabledReason => Build.DisabledReason;
}

public sealed class BuildGate(Dictionary<string, BuildEntry> builds)
{
    public BuildCheck Check(string sha256) =>
        new(builds.GetValueOrDefault(sha256) ?? new BuildEntry("unknown", $"metadata SHA-256 {sha256} is not in the build catalog"));
}

public static class BuildCatalog
{
    public static BuildGate LoadEmbedded(Assembly assembly, string resource)
    {
        using var reader = new StreamReader(assembly.GetManifestResourceStream(resource)
            ?? throw new FileNotFoundException($"no {resource} in {assembly.GetName().Name}"));
        var builds = new Dictionary<string, BuildEntry>(StringComparer.OrdinalIgnoreCase);
        for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
        {
            // Blank or whitespace-only lines are skipped.
            if (line.Trim().Length == 0) continue;
            var fields = line.Split('\t');
            // Each line needs two or three tab fields: first 64 hex digits of either case, then a
            // non-empty version. Any other shape aborts the whole load.
            if (fields.Length is < 2 or > 3 || fields[0].Length != 64 || !fields[0].All(Uri.IsHexDigit) || fields[1].Length == 0)
                throw new InvalidDataException($"{resource}: malformed line \"{line}\"");
            // An empty or absent third field means enabled: "<hash>\t1.0.0\t" gives
            // BuildEntry("1.0.0", null). A repeated hash keeps its last line.
            builds[fields[0]] = new BuildEntry(fields[1], fields.ElementAtOrDefault(2) is { Length: > 0 } reason ? reason : null);
        }

        return new BuildGate(builds);
    }
}
