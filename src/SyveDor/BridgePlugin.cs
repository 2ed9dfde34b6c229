/*
 * The start class that the game's mod loader calls: Load creates the bridge's parts and starts the host.
 */
using System.IO;
using Calrovo.Client.Core.Config;
using Calrovo.Client.Core.Hosting;
using Calrovo.Client.Core.Logging;
using Calrovo.Client.Core.Patching;
using Calrovo.Client.Core.Versioning;
using SyveDor.Modules.BuildGate;
using SyveDor.Modules.ConfigRedirect;

namespace SyveDor;

/// <summary>
/// Builds the host with a file log, Harmony patching and engine quit, plus two modules. One is a
/// build gate fed a metadata hash already computing in the background, with its own hash.log. The
/// other is the config redirect, reading bridge.json beside the assembly.
/// </summary>
public sealed class BridgePlugin
{
    public static readonly string Folder = Path.GetDirectoryName(typeof(BridgePlugin).Assembly.Location)!;

    internal BridgeHost? Host { get; private set; }

    public void Load()
    {
        var log = new FileBridgeLog(Path.Combine(Folder, "bridge.log"));
        var hashLog = new FileBridgeLog(Path.Combine(Folder, "hash.log"));
        Host = new BridgeHost(log, new HarmonyPatcher(), new UnityAppControl(log),
            new BuildGateModule(MetadataHash.Start(), typeof(BridgePlugin).Assembly, hashLog),
            new ConfigRedirectModule(BridgeConfig.Load(Path.Combine(Folder, "bridge.json"))));
        Host.Start();
    }

    /// <summary>
    /// Host is null if Load never got as far as building it, so Unload is then a no-op.
    /// </summary>
    public void Unload() => Host?.Stop();
}
