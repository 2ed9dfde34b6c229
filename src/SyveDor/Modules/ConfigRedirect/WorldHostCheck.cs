/*
 * Fetches the live configuration through the loopback endpoint, requesting only the path and query
 * of the given URL, and hands its text to WorldHostPolicy together with the bridge's configured
 * world hosts; a failed open or fetch returns its own refusal text.
 */
using System;
using Calrovo.Client.Core.Config;
using SyveDor.Modules.ConfigTrust;

namespace SyveDor.Modules.ConfigRedirect;

/// <summary>
/// Refuses a world host that the live configuration, read through the loopback config
/// endpoint, does not name.
/// </summary>
internal static class WorldHostCheck
{
    public static string? Refusal(string configUrl, BridgeConfig bridge)
    {
        if (!LoopbackConfigEndpoint.TryOpen(out var http, out var bearer, out var refusal)) return refusal;
        var path = new Uri(configUrl).PathAndQuery;
        string live;
        try
        {
            // Task.Run moves the async call off the calling thread before blocking on it; only
            // request failures and cancellations become a refusal message, while other exceptions
            // propagate.
            live = System.Threading.Tasks.Task.Run(() => http!.GetStringAsync(path, bearer)).GetAwaiter().GetResult();
        }
        catch (Exception e) when (e is System.Net.Http.HttpRequestException or System.Threading.Tasks.TaskCanceledException)
        {
            return "the game configuration could not be read: " + e.Message;
        }

        return WorldHostPolicy.Refusal(live, bridge.WorldHosts);
    }
}
