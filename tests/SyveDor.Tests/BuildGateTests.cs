/*
 * The build gate's failures, against this assembly's own builds.tsv.
 */
using System.IO;
using System.Threading.Tasks;
using Calrovo.Client.Core.Modules;
using SyveDor.Modules.BuildGate;
using Xunit;

namespace SyveDor.Tests;

/// <summary>
/// Checks the build gate's refusal messages against this test assembly's embedded catalogue: an
/// allowed hash, a disabled one, an unlisted one, a faulted hash task and an assembly with no
/// catalogue.
/// </summary>
public class BuildGateTests
{
    /// <summary>
    /// Returns only Start's message, so an allowed build shows as null.
    /// </summary>
    private static string? Refusal(Task<string> hash, System.Reflection.Assembly? catalog = null) =>
        new BuildGateModule(hash, catalog ?? typeof(BuildGateTests).Assembly, new Recorder()).Start(new ModuleContext(new Recorder(), null!)).Message;

    [Fact]
    public void A_disabled_or_unknown_build_a_faulted_hash_or_no_catalog_fails()
    {
        Assert.Null(Refusal(Task.FromResult(new string('A', 64))));
        Assert.Equal("Build gate check failed: crashes on login", Refusal(Task.FromResult(new string('b', 64))));
        Assert.EndsWith("is not in the build catalog", Refusal(Task.FromResult(new string('c', 64))));
        Assert.Equal("Failed to compute metadata SHA-256: gone", Refusal(Task.FromException<string>(new IOException("gone"))));
        // The core library assembly carries no catalogue resource.
        Assert.StartsWith("Failed to load build catalog", Refusal(Task.FromResult(""), typeof(object).Assembly));
    }
}
