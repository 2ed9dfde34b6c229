/*
 * Posts a callback with its state toward the main thread and reports acceptance as a bool.
 */
using System;

namespace Calrovo.Client.Core.Threading;

/// <summary>
/// Main-thread marshalling.
/// </summary>
public interface IMainThread
{
    bool Post(Action<object?> callback, object? state);
}
