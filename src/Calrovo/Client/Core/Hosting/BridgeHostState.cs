/*
 * Host lifecycle values, with the three module stages placed between Created and Running.
 */
namespace Calrovo.Client.Core.Hosting;

/// <summary>
/// The host's lifecycle.
/// </summary>
public enum BridgeHostState
{
    Created,
    Early,
    Init,
    Late,
    Running,
    Stopping,
    Stopped,
    Vetoed,
}
