/*
 * Logging sink with info, warning and error levels.
 */
namespace Calrovo.Client.Core.Logging;

public interface IBridgeLog
{
    // `module` names the module that wrote the message.
    void Info(string module, string message);
    void Warn(string module, string message);
    void Error(string module, string message);
}
