/*
 * Swaps the official config request onto the loopback config endpoint once the live config names the
 * world hosts; a tripped breaker or Stop disarms it.
 */
using System;
using Calrovo.Client.Core.Config;
using Calrovo.Client.Core.Logging;
using Calrovo.Client.Core.Modules;
using UnityEngine.Networking;

namespace SyveDor.Modules.ConfigRedirect;

/// <summary>
/// Optional, Late-stage module that prefixes UnityWebRequest.Get(string) through the host's patch
/// scope, so Rollback removes the patch. Start refuses without patching when there is no official
/// URL, when the world-host check refuses, or when no loopback endpoint is set up. On success it
/// fills the patch's static fields, subscribes Disarm to the shared breaker and raises Active last.
/// </summary>
internal sealed class ConfigRedirectModule(BridgeConfig bridge) : IBridgeModule
{
    private IBridgeLog? _log;

    public string Id => "config-redirect";

    public ModuleCriticality Criticality => ModuleCriticality.Optional;

    public ModuleStage Stage => ModuleStage.Late;

    public ModuleStart Start(ModuleContext context)
    {
        var official = OfficialConfigUrlReader.Read(context.Log, Id);
        if (official.Length == 0) return new ModuleStart(false, "no ConfigUrl in StreamingAssets/version");
        var refusal = WorldHostCheck.Refusal(official, bridge);
        // The || short-circuits, so TryOpen runs only when the host check passed, and its own
        // refusal then replaces the null one.
        if (refusal != null || !LoopbackConfigEndpoint.TryOpen(out var endpoint, out _, out refusal)) return new ModuleStart(false, refusal);

        UnityWebRequestGetPatch.Official = official;
        UnityWebRequestGetPatch.Target = new Uri(endpoint!.BaseUrl, new Uri(official).PathAndQuery).ToString();
        var get = typeof(UnityWebRequest).GetMethod(nameof(UnityWebRequest.Get), new[] { typeof(string) })!;
        if (!context.Patches.TryPrefix(get, typeof(UnityWebRequestGetPatch).GetMethod(nameof(UnityWebRequestGetPatch.Prefix))!, out var error))
            return new ModuleStart(false, error);

        _log = context.Log;
        UnityWebRequestGetPatch.Breaker.Tripped += Disarm;
        UnityWebRequestGetPatch.Active = true;
        _log.Info(Id, $"Swapping {official} onto {UnityWebRequestGetPatch.Target}");
        return new ModuleStart(true, null);
    }

    public void Stop()
    {
        UnityWebRequestGetPatch.Active = false;
        UnityWebRequestGetPatch.Breaker.Tripped -= Disarm;
        // _log is set only by a successful Start, hence the null checks here and in Disarm.
        _log?.Info(Id, $"Swapped {UnityWebRequestGetPatch.Hits} config fetches");
    }

    private void Disarm()
    {
        UnityWebRequestGetPatch.Active = false;
        _log?.Error(Id, "Swap disarmed: " + UnityWebRequestGetPatch.Fault?.Message);
    }
}
