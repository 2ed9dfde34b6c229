/*
 * Refuses a live config (JSON) unless a string in it is each world host, or a URL or host:port of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SyveDor.Modules.ConfigTrust;

/// <summary>
/// Walks the whole JSON tree, every object value and array item but not property names, and
/// collects the host of each string that parses as a URI. The first world host, in the given order,
/// that is missing from that set becomes the refusal, and an empty world-host list means no
/// refusal.
/// </summary>
internal static class WorldHostPolicy
{
    public static string? Refusal(string live, IEnumerable<string> worldHosts)
    {
        // Case-insensitive, so "W1.invalid" in the config matches "w1.invalid".
        var named = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        try
        {
            using var document = JsonDocument.Parse(live);
            Collect(document.RootElement, named);
        }
        catch (JsonException e)
        {
            return "the game configuration is not JSON: " + e.Message;
        }

        var missing = worldHosts.FirstOrDefault(host => !named.Contains(host));
        return missing == null ? null : "the game configuration does not name the world host " + missing;
    }

    private static void Collect(JsonElement element, HashSet<string> named)
    {
        if (element.ValueKind == JsonValueKind.String)
        {
            var text = element.GetString()!;
            if (Uri.TryCreate(text.Contains("://") ? text : "tcp://" + text, UriKind.Absolute, out var uri)) named.Add(uri.Host);
        }

        var children = element.ValueKind switch
        {
            JsonValueKind.Object => element.EnumerateObject().Select(property => property.Value),
            JsonValueKind.Array => element.EnumerateArray(),
            _ => Enumerable.Empty<JsonElement>(),
        };
        foreach (var child in children) Collect(child, named);
    }
}
