// Stand-in for the vendor platform's logging extension methods on ILogger. Warnings and caught
// errors given no logger (null) are dropped.
using System;
using JetBrains.Diagnostics;

namespace JetBrains.Util
{
  public static class LoggerEx
  {
    public static bool IsTraceEnabled(this ILogger logger) => logger.IsEnabled(LoggingLevel.TRACE);
    public static void Trace(this ILogger logger, string message) => logger.Log(LoggingLevel.TRACE, message);
    public static void LogTrace(this ILogger logger, string message) => logger.Log(LoggingLevel.TRACE, message);
    public static void Verbose(this ILogger logger, string message) => logger.Log(LoggingLevel.VERBOSE, message);
    public static void Info(this ILogger logger, string message) => logger.Log(LoggingLevel.INFO, message);
    public static void Warn(this ILogger logger, string message) => logger?.Log(LoggingLevel.WARN, message);
    public static void Warn(this ILogger logger, Exception exception, string message = null) => logger.Log(LoggingLevel.WARN, message ?? exception.Message, exception);
    /// <summary>A warning about an exception from outside (the origin tells where from).</summary>
    public static void Warn(this ILogger logger, Exception exception, ExceptionOrigin origin, string message) =>
      logger?.Log(LoggingLevel.WARN, $"[{origin}] {message}", exception);
    public static void Error(this ILogger logger, string message) => logger.Log(LoggingLevel.ERROR, message);
    public static void Error(this ILogger logger, string message, Exception exception) => logger.Log(LoggingLevel.ERROR, message, exception);
    public static void Error(this ILogger logger, Exception exception, string message = null) => logger.Log(LoggingLevel.ERROR, message ?? exception.Message, exception);
    /// <summary>Runs the action; an exception it throws is logged as a warning and gives the default value.</summary>
    public static T CatchWarn<T>(this ILogger logger, Func<T> action)
    {
      try
      {
        return action();
      }
      catch (Exception e)
      {
        logger.Warn(e);
        return default;
      }
    }

    /// <summary>Runs the function; an exception it throws is logged as an error of the algorithm and gives the default value.</summary>
    public static T CatchAsAlgorithmError<T>(this ILogger logger, Func<T> action)
    {
      try
      {
        return action();
      }
      catch (Exception e)
      {
        logger?.Error(e);
        return default;
      }
    }

    public static void LogException(this ILogger logger, Exception exception) => logger.Log(LoggingLevel.ERROR, exception.Message, exception);
  }
}
