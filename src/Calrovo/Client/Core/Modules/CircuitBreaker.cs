/*
 * Trips once, from any thread, and tells whoever listens on Tripped.
 */
using System;
using System.Threading;

namespace Calrovo.Client.Core.Modules;

public sealed class CircuitBreaker
{
    private int _tripped;

    public event Action? Tripped;

    public void Trip()
    {
        if (Interlocked.Exchange(ref _tripped, 1) == 0) Tripped?.Invoke();
    }
}
