/*
 * Starts a log file anew, then appends a line a message: time, level, module, message.
 */
using System;
using System.IO;

namespace Calrovo.Client.Core.Logging;

public sealed class FileBridgeLog : IBridgeLog
{
    private readonly string _path;

    public FileBridgeLog(string path) => File.WriteAllText(_path = path, string.Empty);

    public void Info(string module, string message) => Write("INFO", module, message);
    public void Warn(string module, string message) => Write("WARN", module, message);
    public void Error(string module, string message) => Write("ERROR", module, message);

    private void Write(string level, string module, string message)
    {
        lock (this) File.AppendAllText(_path, $"{DateTime.Now:HH:mm:ss.fff} {level} [{module}] {message}{Environment.NewLine}");
    }
}
