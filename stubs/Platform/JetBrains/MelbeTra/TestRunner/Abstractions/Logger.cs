// Stand-in for the vendor platform's test runner's logging helpers: write to a logger that may be
// missing.
namespace JetBrains.MelbeTra.TestRunner.Abstractions
{
  public static class Logger
  {
    public static bool IsTraceEnabled(ILogger logger) => logger != null && logger.IsTraceEnabled;

    public static void Trace(ILogger logger, string message)
    {
      if (IsTraceEnabled(logger)) logger.Trace(message);
    }
  }
}
