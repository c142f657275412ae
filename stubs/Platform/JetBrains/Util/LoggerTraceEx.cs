// Stand-in for the vendor platform's trace logging with a format.
using JetBrains.Diagnostics;

namespace JetBrains.Util
{
  public static class LoggerTraceEx
  {
    public static void Trace(this ILogger logger, string format, params object[] args) => logger.Log(LoggingLevel.TRACE, string.Format(format, args));
  }
}
