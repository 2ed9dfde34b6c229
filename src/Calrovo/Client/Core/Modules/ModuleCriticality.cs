/*
 * Marks whether a module is required or optional to the host.
 */
namespace Calrovo.Client.Core.Modules;

public enum ModuleCriticality
{
    Required,
    Optional,
}
