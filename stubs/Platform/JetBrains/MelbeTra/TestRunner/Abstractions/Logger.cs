<<<<<<< HEAD
// Stand-in for the vendor platform's test runner's logging helpers: write to a logger that may be
// missing.
=======
// Stand-in for the vendor platform's Logger of the test runner's abstractions: its loggers and their
// levels, over the platform's logging.
using System;
using JetBrains.Util;

>>>>>>> task-005d
namespace JetBrains.MelbeTra.TestRunner.Abstractions
{
  public static class Logger
  {
<<<<<<< HEAD
    public static bool IsTraceEnabled(ILogger logger) => logger != null && logger.IsTraceEnabled;

    public static void Trace(ILogger logger, string message)
    {
      if (IsTraceEnabled(logger)) logger.Trace(message);
    }
=======
    public static ILogger GetLogger(Type type) => JetBrains.Util.Logging.Logger.GetLogger(type);

    public static void Verbose(ILogger logger, Exception exception) => logger.Verbose(exception.ToString());
>>>>>>> task-005d
  }
}
