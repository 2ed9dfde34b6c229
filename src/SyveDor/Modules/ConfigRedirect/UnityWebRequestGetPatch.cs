/*
 * Holds the shared state for a Harmony prefix on the web request Get call: while Active is set, a
 * uri equal by ordinal comparison to Official is replaced with Target and counted. Official and
 * Target should be assigned before Active is set, since the prefix reads them without locking. A
 * thrown exception is stored in Fault and trips Breaker; the prefix itself never clears Active.
 */
using System;
using System.Threading;
using Calrovo.Client.Core.Modules;

namespace SyveDor.Modules.ConfigRedirect;

/// <summary>
/// Prefix for <c>UnityEngine.Networking.UnityWebRequest.Get(string uri)</c>: when armed, a request
/// for the official configuration URL is rewritten to the local target before the original runs.
/// </summary>
internal static class UnityWebRequestGetPatch
{
    /// <summary>Arms the swap; false → inert.</summary>
    internal static volatile bool Active;
    internal static readonly CircuitBreaker Breaker = new();

    /// <summary>The configuration URL the game asks the network for, and the local endpoint to hand it.</summary>
    internal static string Official = string.Empty;
    internal static string Target = string.Empty;

    internal static volatile Exception? Fault;
    private static long _hits;

    /// <summary>Configuration fetches swapped onto the bridge's endpoint, since install.</summary>
    internal static long Hits => Interlocked.Read(ref _hits);

    /// <summary>
    /// Matches by exact value, not by prefix, so other URLs on the same host are left alone.
    /// </summary>
    public static void Prefix(ref string uri)
    {
        if (!Active)
        {
            return;
        }

        try
        {
            if (string.Equals(uri, Official, StringComparison.Ordinal))
            {
                uri = Target;
                // Interlocked keeps the count exact when requests come from several threads, and
                // Hits reads it the same way.
                Interlocked.Increment(ref _hits);
            }
        }
        catch (Exception ex)
        {
            Fault = ex;
            Breaker.Trip();
        }
    }
}
