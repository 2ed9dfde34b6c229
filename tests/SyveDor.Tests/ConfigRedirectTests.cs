/*
 * The config redirect's refusals.
 */
using Calrovo.Client.Core.Config;
using Calrovo.Client.Core.Hosting;
using Calrovo.Client.Core.Patching;
using HarmonyLib;
using SyveDor.Modules.ConfigRedirect;
using SyveDor.Modules.ConfigTrust;
using UnityEngine.Networking;
using Xunit;

namespace SyveDor.Tests;

/// <summary>
/// Checks the world-host policy on nested JSON and on non-JSON. It also checks that the redirect,
/// finding no ConfigUrl, fails as an Optional module: the host still runs, the warning is the only
/// log entry and Get carries no prefix.
/// </summary>
public class ConfigRedirectTests
{
    [Fact]
    public void Each_world_host_must_be_named_in_live_json()
    {
        // Hosts sit at different depths and in three forms: a bare host in other case, host:port
        // and a full URL.
        const string live = """{ "a": ["W1.invalid"], "b": { "c": "w2.invalid:5555", "d": "wss://w3.invalid/ws" } }""";
        Assert.Null(WorldHostPolicy.Refusal(live, new[] { "w1.invalid", "w2.invalid", "w3.invalid" }));
        Assert.EndsWith("does not name the world host w4.invalid", WorldHostPolicy.Refusal(live, new[] { "w1.invalid", "w4.invalid" }));
        Assert.StartsWith("the game configuration is not JSON", WorldHostPolicy.Refusal("<html>", new[] { "w1.invalid" }));
    }

    [Fact]
    public void Without_a_ConfigUrl_Get_stays_unpatched_and_the_host_runs()
    {
        var log = new Recorder();
        var host = new BridgeHost(log, new HarmonyPatcher(), log, new ConfigRedirectModule(new BridgeConfig(new[] { "w1.invalid" })));
        UnityEngine.Application.dataPath = System.AppContext.BaseDirectory;

        host.Start();

        Assert.Equal(BridgeHostState.Running, host.State);
        Assert.StartsWith("WARN config-redirect Optional module did not start: no ConfigUrl", Assert.Single(log));
        // GetPatchInfo is null if Get was never patched, and has no prefixes if another test
        // patched it and rolled back.
        Assert.True(Harmony.GetPatchInfo(typeof(UnityWebRequest).GetMethod(nameof(UnityWebRequest.Get))) is null or { Prefixes.Count: 0 });
    }
}
