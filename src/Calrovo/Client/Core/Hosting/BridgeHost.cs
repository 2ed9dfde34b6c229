/*
 * Starts the modules by stage, each with a patch scope; a Required failure vetoes, an Optional one warns.
 */
using System;
using System.Collections.Generic;
using Calrovo.Client.Core.Logging;
using Calrovo.Client.Core.Modules;
using Calrovo.Client.Core.Patching;

namespace Calrovo.Client.Core.Hosting;

/// <summary>
/// Starts modules stage by stage, in ascending ModuleStage order and, within a stage, in
/// constructor order, each with its own patch scope. A module that throws or reports failure has
/// its scope rolled back. An Optional one is then only warned about. A Required one makes the host
/// stop everything started so far, mark itself Vetoed and ask the app to quit. Stop unwinds the
/// same started list.
/// </summary>
public sealed class BridgeHost(IBridgeLog log, IPatcher patcher, IAppControl app, params IBridgeModule[] modules)
{
    private readonly List<(IBridgeModule Module, IPatchScope Scope)> _started = new();

    public BridgeHostState State { get; private set; } = BridgeHostState.Created;

    public void Start()
    {
        foreach (var stage in Enum.GetValues<ModuleStage>())
        {
            // The state is Early offset by the stage's value, so the host states after Early must
            // follow the stages' order one to one.
            State = BridgeHostState.Early + (int)stage;
            foreach (var module in Array.FindAll(modules, m => m.Stage == stage))
            {
                var scope = patcher.Open(module.Id);
                ModuleStart result;
                try
                {
                    result = module.Start(new ModuleContext(log, scope));
                }
                catch (Exception ex)
                {
                    // A throwing Start counts as a failure carrying the exception message, so it
                    // is rolled back like any other failure.
                    result = new ModuleStart(false, ex.Message);
                }

                if (result.Succeeded)
                {
                    _started.Add((module, scope));
                    continue;
                }

                scope.Rollback();
                if (module.Criticality == ModuleCriticality.Optional)
                {
                    log.Warn(module.Id, "Optional module did not start: " + result.Message);
                    continue;
                }

                log.Error(module.Id, "Required module did not start: " + result.Message);
                StopStarted();
                State = BridgeHostState.Vetoed;
                app.Quit($"{module.Id}: {result.Message}");
                return;
            }
        }

        State = BridgeHostState.Running;
    }

    public void Stop()
    {
        State = BridgeHostState.Stopping;
        StopStarted();
        State = BridgeHostState.Stopped;
    }

    private void StopStarted()
    {
        // Newest first: each module is stopped before its own patches are removed, and the list is
        // cleared so a second Stop does nothing.
        for (var i = _started.Count - 1; i >= 0; i--)
        {
            _started[i].Module.Stop();
            _started[i].Scope.Rollback();
        }

        _started.Clear();
    }
}
