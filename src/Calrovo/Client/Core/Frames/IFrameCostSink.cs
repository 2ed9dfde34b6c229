/*
 * Collects frame-stage timings in ticks: one total per frame, plus a figure for each listener.
 */
namespace Calrovo.Client.Core.Frames;

/// <summary>
/// Receives the measured cost of the frame stage: one drain time per frame and
/// the time spent in each listener.
/// </summary>
public interface IFrameCostSink
{
    void RecordDrain(long ticks);

    void RecordListener(IFrameListener listener, long ticks);
}
