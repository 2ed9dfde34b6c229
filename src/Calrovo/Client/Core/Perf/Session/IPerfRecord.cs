/*
 * A performance session record that can serialise itself to JSON.
 */
namespace Calrovo.Client.Core.Perf.Session;

public interface IPerfRecord
{
    /// <summary>Returns the record as a JSON object.</summary>
    string ToJson();
}
