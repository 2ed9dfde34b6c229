namespace Calrovo.Client.Core.Hosting;

/// <summary>Abstraction over application-control side-effects so they can be injected / faked in tests.</summary>
public interface IAppControl
{
    /// <summary>
    /// Terminate the application in a controlled way.
    /// </summary>
    void Quit(string reason);
}
