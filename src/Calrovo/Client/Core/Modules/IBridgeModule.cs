/*
 * Module contract: an id, a criticality, a stage, and a Start returning a ModuleStart, paired with
 * Stop.
 */
namespace Calrovo.Client.Core.Modules;

public interface IBridgeModule
{
    string Id { get; }
    ModuleCriticality Criticality { get; }
    ModuleStage Stage { get; }

    ModuleStart Start(ModuleContext context);
    void Stop();
}
