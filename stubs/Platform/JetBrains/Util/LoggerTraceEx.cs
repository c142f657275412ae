// Stand-in for the vendor platform's trace logging: with a format, or through the writer that
// Trace() gives only when the logger traces (null otherwise, so that no message is built).
using JetBrains.Diagnostics;

namespace JetBrains.Util
{
  public static class LoggerTraceEx
  {
    public static void Trace(this ILogger logger, string format, params object[] args) => logger.Log(LoggingLevel.TRACE, string.Format(format, args));

    /// <summary>The logger at trace level, or null when trace is off (so that no message is built).</summary>
    public static LogWithLevel? WhenTrace(this ILogger logger) => logger.IsEnabled(LoggingLevel.TRACE) ? new LogWithLevel(logger, LoggingLevel.TRACE) : null;

    public static TraceWriter Trace(this ILogger logger) => logger.IsEnabled(LoggingLevel.TRACE) ? new TraceWriter(logger) : null;

    public sealed class TraceWriter
    {
      private readonly ILogger myLogger;
      internal TraceWriter(ILogger logger) { myLogger = logger; }
      public void Log(string message) => myLogger.Log(LoggingLevel.TRACE, message);
      public void LogMeasuredTime(string name, long milliseconds, string subject) => myLogger.Log(LoggingLevel.TRACE, $"{name} ({subject}): {milliseconds} ms");
      public System.IDisposable StopwatchCookie(string name) => JetBrains.Util.Logging.LoggerStructuredEx.StopwatchCookie(myLogger, name);
    }
  }
}
