// Stand-in for the vendor platform's test runner's logging helpers: its loggers (over the
// platform's logging), and writes to a logger that may be missing.
using System;
using JetBrains.Util;

namespace JetBrains.MelbeTra.TestRunner.Abstractions
{
  public static class Logger
  {
    public static bool IsTraceEnabled(ILogger logger) => logger != null && logger.IsTraceEnabled;

    public static void Trace(ILogger logger, string message)
    {
      if (IsTraceEnabled(logger)) logger.Trace(message);
    }

    public static ILogger GetLogger<T>() => GetLogger(typeof(T));

    public static ILogger GetLogger(Type type) => new PlatformLogger(JetBrains.Util.Logging.Logger.GetLogger(type));

    /// <summary>Writes the exception at the verbose level of the platform's logger.</summary>
    public static void Verbose(ILogger logger, Exception exception) => (logger as PlatformLogger)?.Logger.Verbose(exception.ToString());

    private sealed class PlatformLogger : ILogger
    {
      public PlatformLogger(JetBrains.Util.ILogger logger) { Logger = logger; }
      public JetBrains.Util.ILogger Logger { get; }
      public bool IsTraceEnabled => Logger.IsTraceEnabled();
      public void Trace(string message) => Logger.Trace(message);
      public void Warn(string message) => Logger.Warn(message);
      public void Error(string message) => Logger.Error(message);
    }
  }
}
