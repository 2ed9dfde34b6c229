/*
 * Stand-in for the engine's web request, not the engine: Get keeps its uri and is never inlined.
 */
using System.Runtime.CompilerServices;

namespace UnityEngine.Networking;

public class UnityWebRequest
{
    public string url { get; set; } = "";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static UnityWebRequest Get(string uri) => new() { url = uri };
}
