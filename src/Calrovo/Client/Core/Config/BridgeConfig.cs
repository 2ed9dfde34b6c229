/*
 * The bridge's settings, from the JSON file shipped beside the plug-in.
 */
using System.IO;
using System.Text.Json;

namespace Calrovo.Client.Core.Config;

public sealed record BridgeConfig(string[] WorldHosts)
{
    public static BridgeConfig Load(string path) => JsonSerializer.Deserialize<BridgeConfig>(File.ReadAllText(path))!;
}
