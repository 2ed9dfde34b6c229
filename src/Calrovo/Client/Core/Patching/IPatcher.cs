/*
 * Opens a patch scope tagged with a module id.
 */
namespace Calrovo.Client.Core.Patching;

public interface IPatcher
{
    IPatchScope Open(string moduleId);
}
