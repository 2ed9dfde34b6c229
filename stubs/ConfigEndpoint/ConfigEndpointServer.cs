/*
 * Stand-in for the loopback config endpoint: serves a folder on 127.0.0.1 to the bearer that it writes,
 * with its URL, to the plug-in's setting file.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;

namespace ConfigEndpoint;

public sealed class ConfigEndpointServer : IDisposable
{
    private static readonly string SettingPath = Path.Combine(Path.GetTempPath(), "syvedor-config-endpoint");
    private readonly HttpListener _listener = new();
    private readonly string _bearer = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));

    public ConfigEndpointServer(string root)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _listener.Prefixes.Add(BaseUrl);
        _listener.Start();
        File.WriteAllLines(SettingPath, new[] { BaseUrl, _bearer });
        new Thread(() => Serve(root)) { IsBackground = true }.Start();
    }

    public string BaseUrl { get; }

    public static void Main()
    {
        using var server = new ConfigEndpointServer(Path.Combine(AppContext.BaseDirectory, "www"));
        using var stop = new ManualResetEventSlim();
        Action<PosixSignalContext> onSignal = signal => { signal.Cancel = true; stop.Set(); };
        using var onInterrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal);
        using var onTerminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal);
        Console.WriteLine("Serving at " + server.BaseUrl);
        stop.Wait();
    }

    public void Dispose()
    {
        _listener.Close();
        File.Delete(SettingPath);
    }

    private void Serve(string root)
    {
        while (_listener.IsListening)
        {
            try
            {
                var context = _listener.GetContext();
                var file = Path.Combine(root, context.Request.Url!.AbsolutePath.TrimStart('/'));
                var response = context.Response;
                response.StatusCode = context.Request.Headers["Authorization"] != "Bearer " + _bearer ? 401 : File.Exists(file) ? 200 : 404;
                if (response.StatusCode == 200) response.OutputStream.Write(File.ReadAllBytes(file));
                response.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
