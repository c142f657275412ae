// Stand-in for the vendor platform's ConsoleLoggerListener: writes each event as a line to the
// standard error stream.
using JetBrains.Util.Logging;

namespace JetBrains.Util.Console
{
  public sealed class ConsoleLoggerListener : IConfigurableLogEventListener
  {
    public void OnLogEvent(LogEvent logEvent) => System.Console.Error.WriteLine(logEvent);
  }
}
