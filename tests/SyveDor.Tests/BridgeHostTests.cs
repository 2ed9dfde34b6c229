/*
 * The host's rules, on recorded parts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Calrovo.Client.Core.Hosting;
using Calrovo.Client.Core.Logging;
using Calrovo.Client.Core.Modules;
using Calrovo.Client.Core.Patching;
using Xunit;
using static Calrovo.Client.Core.Modules.ModuleCriticality;
using static Calrovo.Client.Core.Modules.ModuleStage;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyveDor.Tests;

/// <summary>
/// Drives a BridgeHost with recording fakes and checks the exact order of starts, rollbacks, log
/// lines, stops and the quit. One Recorder serves as log, patcher and app control, so every call
/// lands in one list in call order. Parallel runs are off because the tests share static state such
/// as Application.dataPath, the plug-in's log files and the config patch's fields.
/// </summary>
internal sealed class Recorder : List<string>, IBridgeLog, IPatcher, IAppControl
{
    public void Info(string module, string message) => Add($"INFO {module} {message}");
    public void Warn(string module, string message) => Add($"WARN {module} {message}");
    public void Error(string module, string message) => Add($"ERROR {module} {message}");
    public void Quit(string reason) => Add("quit " + reason);
    public IPatchScope Open(string moduleId) => new Scope(moduleId, this);

    private sealed record Scope(string Id, Recorder Trace) : IPatchScope
    {
        /// <summary>
        /// Scopes here cannot patch, so these modules must never call TryPrefix or TryPostfix.
        /// </summary>
        public bool TryPrefix(MethodBase target, MethodInfo prefix, out string error) => throw null!;
        public bool TryPostfix(MethodBase target, MethodInfo postfix, out string error) => throw null!;
        public void Rollback() => Trace.Add("rollback " + Id);
    }
}

internal sealed record Module(string Id, ModuleStage Stage, ModuleCriticality Criticality, Recorder Trace, string? Failure = null) : IBridgeModule
{
    public ModuleStart Start(ModuleContext context)
    {
        Trace.Add("start " + Id);
        // A null Failure means success, "throw" makes Start throw, and any other text is a failed
        // start with that message.
        return Failure == "throw" ? throw new InvalidOperationException("threw") : new ModuleStart(Failure is null, Failure);
    }

    public void Stop() => Trace.Add("stop " + Id);
}

public class BridgeHostTests
{
    [Fact]
    public void Stages_run_in_order_an_optional_failure_warns_and_a_required_one_stops_what_started_and_quits()
    {
        var r = new Recorder();
        var host = new BridgeHost(r, r, r, new Module("d", Late, Required, r, "broke"), new Module("o", Init, Optional, r, "throw"),
            new Module("a", Early, Required, r), new Module("b", Init, Optional, r));

        host.Start();

        Assert.Equal(BridgeHostState.Vetoed, host.State);
        // a (Early) starts first despite being listed third. o throws, is rolled back and warned
        // about, and b still starts. d fails, so b then a are stopped and rolled back, newest
        // first, before the quit.
        Assert.Equal(new[] { "start a", "start o", "rollback o", "WARN o Optional module did not start: threw", "start b", "start d",
            "rollback d", "ERROR d Required module did not start: broke", "stop b", "rollback b", "stop a", "rollback a", "quit d: broke" }, r);
    }
}
