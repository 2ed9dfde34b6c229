/*
 * IAppControl on the engine: logs the reason, then asks the application to quit.
 */
using Calrovo.Client.Core.Logging;

namespace Calrovo.Client.Core.Hosting;

public sealed class UnityAppControl(IBridgeLog log) : IAppControl
{
    public void Quit(string reason)
    {
        log.Error("host", "Quitting: " + reason);
        UnityEngine.Application.Quit();
    }
}
