/*
 * Client of the loopback config endpoint, whose base URL and bearer are the two lines of its setting file.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace SyveDor.Modules.ConfigRedirect;

/// <summary>
/// Reads the setting file in the temp folder, the same path the endpoint server writes, and wraps
/// its first line as a base URL. GetStringAsync then sends bearer-authorised GETs relative to that
/// URL over one shared HttpClient.
/// </summary>
internal sealed class LoopbackConfigEndpoint(Uri baseUrl)
{
    private static readonly string SettingPath = Path.Combine(Path.GetTempPath(), "syvedor-config-endpoint");
    private static readonly HttpClient Http = new();

    public Uri BaseUrl => baseUrl;

    public static bool TryOpen(out LoopbackConfigEndpoint? http, out string bearer, out string? refusal)
    {
        var lines = File.Exists(SettingPath) ? File.ReadAllLines(SettingPath) : new[] { "" };
        // Both an absolute URL on line one and a second line are needed. A missing file gives a
        // single empty line, which fails the URL parse.
        http = Uri.TryCreate(lines[0], UriKind.Absolute, out var url) && lines.Length > 1 ? new LoopbackConfigEndpoint(url) : null;
        bearer = http == null ? "" : lines[1];
        refusal = http == null ? "the loopback config endpoint is not running (no setting at " + SettingPath + ")" : null;
        return http != null;
    }

    public async Task<string> GetStringAsync(string path, string bearer)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, new Uri(baseUrl, path));
        request.Headers.Authorization = new("Bearer", bearer);
        using var response = (await Http.SendAsync(request)).EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync();
    }
}
