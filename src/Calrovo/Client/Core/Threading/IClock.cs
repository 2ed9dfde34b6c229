/*
 * Exposes a single long timestamp whose unit the interface leaves open.
 */
namespace Calrovo.Client.Core.Threading;

public interface IClock
{
    long Timestamp { get; }
}
