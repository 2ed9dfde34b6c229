/*
 * What a module's Start reports: whether it succeeded, and the message when it did not.
 */
namespace Calrovo.Client.Core.Modules;

public sealed record ModuleStart(bool Succeeded, string? Message);
