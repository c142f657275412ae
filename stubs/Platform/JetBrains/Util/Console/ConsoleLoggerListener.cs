// Stand-in for the vendor platform's ConsoleLoggerListener: writes each log event as a line to the
// standard error.
namespace JetBrains.Util.Console
{
  public class ConsoleLoggerListener : ILogEventListener
  {
    public void OnLogEvent(LogEvent logEvent) => System.Console.Error.WriteLine(logEvent);
  }
}
