// Stand-in for the vendor platform's logging extension methods on ILog.
using System;

namespace JetBrains.Diagnostics
{
  public static class LogEx
  {
    /// <summary>Whether the level is an error or a fatal error.</summary>
    public static bool IsSeriousError(this LoggingLevel level) => level != LoggingLevel.OFF && level <= LoggingLevel.ERROR;
    public static bool IsTraceEnabled(this ILog log) => log.IsEnabled(LoggingLevel.TRACE);
    public static bool IsVersboseEnabled(this ILog log) => log.IsEnabled(LoggingLevel.VERBOSE);
    public static void Trace(this ILog log, string message) => log.Log(LoggingLevel.TRACE, message);
    public static void TraceFormat(this ILog log, string format, params object[] args) { if (log.IsEnabled(LoggingLevel.TRACE)) log.Log(LoggingLevel.TRACE, string.Format(format, args)); }
    public static void Verbose(this ILog log, string message) => log.Log(LoggingLevel.VERBOSE, message);
    public static void Info(this ILog log, string message) => log.Log(LoggingLevel.INFO, message);
    public static void Info(this ILog log, Exception exception, string message = null) => log.Log(LoggingLevel.INFO, message ?? exception.Message, exception);
    public static void Warn(this ILog log, string message) => log.Log(LoggingLevel.WARN, message);
    public static void Warn(this ILog log, Exception exception, string message = null) => log.Log(LoggingLevel.WARN, message ?? exception.Message, exception);
    public static void Error(this ILog log, string message) => log.Log(LoggingLevel.ERROR, message);
    public static void Error(this ILog log, string message, Exception exception) => log.Log(LoggingLevel.ERROR, message, exception);
    public static void Error(this ILog log, Exception exception, string message = null) => log.Log(LoggingLevel.ERROR, message ?? exception.Message, exception);

    /// <summary>Runs the action; an exception it throws is logged as a warning.</summary>
    public static void CatchWarn(JetBrains.Util.ILogger logger, Action action) => JetBrains.Util.LoggerEx.CatchWarn(logger, action);

    /// <summary>Logs an error when the condition does not hold.</summary>
    public static void Assert(this ILog log, bool condition, string message)
    {
      if (!condition) log.Error(message);
    }

    /// <summary>The category at verbose level (messages are dropped when it is off).</summary>
    public static LogWithLevel Verbose(this ILog log) => new(log, LoggingLevel.VERBOSE);

    /// <summary>The category at trace level, or null when trace is off.</summary>
    public static LogWithLevel? Trace(this ILog log) => log.WhenTrace();

    /// <summary>The category at trace level, or null when trace is off.</summary>
    /// <summary>The level's stopwatch cookie; one that logs nothing when the level is off.</summary>
    public static System.IDisposable StopwatchCookie(this LogWithLevel? log, string message) =>
      log?.StopwatchCookie(message) ?? new JetBrains.Lifetimes.LifetimeDefinition();

    public static LogWithLevel? WhenTrace(this ILog log) => log.IsEnabled(LoggingLevel.TRACE) ? new LogWithLevel(log, LoggingLevel.TRACE) : null;

    public static void Catch(this ILog log, Action action)
    {
      try
      {
        action();
      }
      catch (Exception e)
      {
        log.Error(e);
      }
    }

    public static T Catch<T>(this ILog log, Func<T> action)
    {
      try
      {
        return action();
      }
      catch (Exception e)
      {
        log.Error(e);
        return default;
      }
    }
  }
}
