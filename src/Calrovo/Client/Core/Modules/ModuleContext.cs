/*
 * What the host hands a starting module: the log, and the patch scope opened for it.
 */
using Calrovo.Client.Core.Logging;
using Calrovo.Client.Core.Patching;

namespace Calrovo.Client.Core.Modules;

public sealed record ModuleContext(IBridgeLog Log, IPatchScope Patches);
