/*
 * Stage values a module declares through its Stage property.
 */
namespace Calrovo.Client.Core.Modules;

/// <summary>Order within the host's Early / Init / Late lifecycle states.</summary>
public enum ModuleStage
{
    Early,
    Init,
    Late,
}
