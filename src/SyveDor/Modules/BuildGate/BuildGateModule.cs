/*
 * Gates the Init stage on the installed build. Start loads the embedded builds.tsv catalogue,
 * waits up to five seconds for the metadata hash task given to the constructor, and asks the
 * catalogue whether that hash is allowed. Each failure, whether loading, timing out, the hash task
 * faulting or a disallowed build, returns a failed ModuleStart with a message instead of throwing.
 * On success it logs the build version to the context log and the hash to the separate hash log.
 */
using System;
using System.Threading.Tasks;
using PacketCapture.Core.Hooks;
using Calrovo.Client.Core.Logging;
using Calrovo.Client.Core.Modules;
using Calrovo.Client.Core.Versioning;

namespace SyveDor.Modules.BuildGate;

/// <summary>
/// Compares the embedded build catalogue against the metadata SHA-256 produced by
/// the versioning module and fails the start if the installed build is not allowed.
///
/// Lifecycle: <see cref="Start"/> loads the catalogue from the assembly's embedded
/// <c>builds.tsv</c>, then waits (with a hard timeout) on the task that computes
/// the metadata hash. Module Stop is a no-op.
/// </summary>
internal sealed class BuildGateModule : IBridgeModule
{
    public const string ModuleId = "build-gate";

    public string Id => ModuleId;

    public ModuleCriticality Criticality => ModuleCriticality.Required;

    public ModuleStage Stage => ModuleStage.Init;

    private static readonly TimeSpan FingerprintTimeout = TimeSpan.FromSeconds(5);

    /// <summary>
    /// Supplied from outside; this module only waits on it and reads its result, never starting or
    /// cancelling it.
    /// </summary>
    private readonly Task<string> _metadataSha256;
    private readonly System.Reflection.Assembly _catalogAssembly;
    private readonly IBridgeLog _hashLog;

    public BuildGateModule(Task<string> metadataSha256, System.Reflection.Assembly catalogAssembly, IBridgeLog hashLog)
    {
        _metadataSha256 = metadataSha256 ?? throw new ArgumentNullException(nameof(metadataSha256));
        _catalogAssembly = catalogAssembly ?? throw new ArgumentNullException(nameof(catalogAssembly));
        _hashLog = hashLog ?? throw new ArgumentNullException(nameof(hashLog));
    }

    public ModuleStart Start(ModuleContext context)
    {
        PacketCapture.Core.Hooks.BuildGate catalog;
        try
        {
            catalog = BuildCatalog.LoadEmbedded(_catalogAssembly, "builds.tsv");
        }
        catch (Exception ex)
        {
            // A missing or malformed catalogue fails closed: the start reports failure rather than
            // skipping the check.
            return new ModuleStart(false, $"Failed to load build catalog: {ex.Message}");
        }

        string actualHash;
        try
        {
            // Bounded wait so a hung hash task cannot freeze the host's Init stage.
            if (!_metadataSha256.Wait(FingerprintTimeout))
            {
                return new ModuleStart(false,
                    $"Metadata SHA-256 not ready after {FingerprintTimeout.TotalSeconds:0} s");
            }
            actualHash = _metadataSha256.Result;
        }
        catch (AggregateException ex)
        {
            return new ModuleStart(false,
                $"Failed to compute metadata SHA-256: {ex.GetBaseException().Message}");
        }

        var result = catalog.Check(actualHash);

        if (!result.Allowed)
        {
            return new ModuleStart(false, $"Build gate check failed: {result.DisabledReason}");
        }

        context.Log.Info(Id, $"Build allowed: {result.Build.Version}");
        _hashLog.Info(Id, $"Metadata SHA-256: {actualHash}");
        return new ModuleStart(true, null);
    }

    public void Stop()
    {
    }
}
