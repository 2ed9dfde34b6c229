/*
 * Lets code add and remove frame listeners on a frame loop.
 */
namespace Calrovo.Client.Core.Frames;

/// <summary>
/// Subscription point for <see cref="IFrameListener"/> instances.
/// </summary>
public interface IFrameLoop
{
    void Subscribe(IFrameListener listener);

    /// <returns>True if the listener was subscribed.</returns>
    bool Unsubscribe(IFrameListener listener);
}
