/*
 * The jobs end to end, as the game's loader runs them.
 */
using System.IO;
using Calrovo.Client.Core.Hosting;
using ConfigEndpoint;
using SyveDor.Modules.ConfigRedirect;
using UnityEngine.Networking;
using Xunit;

namespace SyveDor.Tests;

public class BridgePluginTests
{
    private const string Official = "https://config.game.invalid/config/live.json?lang=en";

    private static string Log(string name) => File.ReadAllText(Path.Combine(BridgePlugin.Folder, name));

    [Fact]
    public void The_plugin_gates_the_build_swaps_the_config_fetch_and_unloads()
    {
        UnityEngine.Application.dataPath = Path.Combine(System.AppContext.BaseDirectory, "game", "Data");
        // Started before Load so the setting file exists when the redirect looks for it; disposing
        // it deletes the file.
        using var endpoint = new ConfigEndpointServer(Path.Combine(System.AppContext.BaseDirectory, "www"));
        var plugin = new BridgePlugin();

        plugin.Load();

        Assert.Equal(BridgeHostState.Running, plugin.Host!.State);
        Assert.Contains("[build-gate] Build allowed: 1.0.0", Log("bridge.log"));
        Assert.Contains("Metadata SHA-256: 73c60d237e515dd32fffb6282b8b34c3fbdd4a029cf57f81af7a04ddea475665", Log("hash.log"));
        var hits = UnityWebRequestGetPatch.Hits;
        Assert.Equal(endpoint.BaseUrl + "config/live.json?lang=en", UnityWebRequest.Get(Official).url);
        Assert.Equal(hits + 1, UnityWebRequestGetPatch.Hits);
        Assert.Equal(Official + "&x", UnityWebRequest.Get(Official + "&x").url);

        UnityWebRequestGetPatch.Breaker.Trip();
        Assert.Equal(Official, UnityWebRequest.Get(Official).url);
        Assert.Contains("ERROR [config-redirect] Swap disarmed", Log("bridge.log"));

        plugin.Unload();
        Assert.Equal(BridgeHostState.Stopped, plugin.Host.State);
        // With the prefix rolled back, setting Active changes nothing; it is reset because the
        // static flag outlives this test.
        UnityWebRequestGetPatch.Active = true;
        Assert.Equal(Official, UnityWebRequest.Get(Official).url);
        UnityWebRequestGetPatch.Active = false;
    }
}
