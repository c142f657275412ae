// Stand-in for the vendor platform's logging extension methods on ILogger. Warnings and caught
// errors given no logger (null) are dropped.
using System;
using JetBrains.Diagnostics;

namespace JetBrains.Util
{
  public static class LoggerEx
  {
    public static bool IsTraceEnabled(this ILogger logger) => logger.IsEnabled(LoggingLevel.TRACE);

    /// <summary>Logs an error where the value of the name is null.</summary>
    public static void AssertNotNull(this ILogger logger, object value, string name)
    {
      if (value == null) logger.Error(name + " is null");
    }

    /// <summary>The result of the asynchronous work; a failure of it is logged and gives the default.</summary>
    public static async System.Threading.Tasks.Task<T> CatchAsync<T>(this ILogger logger, System.Func<System.Threading.Tasks.Task<T>> work)
    {
      try
      {
        return await work();
      }
      catch (System.Exception e)
      {
        logger.Error(e, e.Message);
        return default;
      }
    }
    /// <summary>The logger where warnings are logged, else null.</summary>
    public static ILogger WhenWarn(this ILogger logger) => logger.IsEnabled(LoggingLevel.WARN) ? logger : null;
    public static bool IsVerboseEnabled(this ILogger logger) => logger.IsEnabled(LoggingLevel.VERBOSE);
    public static void Trace(this ILogger logger, string message) => logger.Log(LoggingLevel.TRACE, message);
    public static void Trace<T1, T2>(this ILogger logger, string format, T1 arg1, T2 arg2)
    {
      if (logger.IsEnabled(LoggingLevel.TRACE)) logger.Log(LoggingLevel.TRACE, string.Format(format, arg1, arg2));
    }
    public static void LogTrace(this ILogger logger, string message) => logger.Log(LoggingLevel.TRACE, message);
    public static void Verbose(this ILogger logger, string message) => logger.Log(LoggingLevel.VERBOSE, message);
    public static void Verbose(this ILogger logger, System.Func<string> message) { if (logger.IsEnabled(LoggingLevel.VERBOSE)) logger.Log(LoggingLevel.VERBOSE, message()); }
    public static void Info(this ILogger logger, string message) => logger.Log(LoggingLevel.INFO, message);
    public static void Info(this ILogger logger, string format, params object[] args) => logger.Log(LoggingLevel.INFO, string.Format(format, args));

    /// <summary>Logs how long the scope took when it is disposed.</summary>
    public static IDisposable PerformanceCookie(this ILogger logger, string name)
    {
      var started = System.Diagnostics.Stopwatch.StartNew();
      return new PerformanceScope(() => logger.Log(LoggingLevel.INFO, $"{name} took {started.ElapsedMilliseconds} ms"));
    }

    private sealed class PerformanceScope : IDisposable
    {
      private readonly Action myOnDispose;
      public PerformanceScope(Action onDispose) => myOnDispose = onDispose;
      public void Dispose() => myOnDispose();
    }
    public static void Warn(this ILogger logger, string message) => logger.Log(LoggingLevel.WARN, message);
    public static void Warn(this ILogger logger, Exception exception, string message = null) => logger.Log(LoggingLevel.WARN, message ?? exception.Message, exception);
    /// <summary>A warning about an exception from outside (the origin tells where from).</summary>
    public static void Warn(this ILogger logger, Exception exception, JetBrains.Diagnostics.ExceptionOrigin origin, string message) =>
      logger?.Log(LoggingLevel.WARN, $"[{origin}] {message}", exception);
    public static void Error(this ILogger logger, string message) => logger.Log(LoggingLevel.ERROR, message);
    /// <summary>Logs a failed assertion (an error of the code, not of the user).</summary>
    public static void LogAssertion(this ILogger logger, string message) => logger.Log(LoggingLevel.ERROR, "Assertion failed: " + message);
    public static void Error(this ILogger logger, string message, Exception exception) => logger.Log(LoggingLevel.ERROR, message, exception);
    public static void Error(this ILogger logger, Exception exception, string message = null) => logger.Log(LoggingLevel.ERROR, message ?? exception.Message, exception);
    /// <summary>Runs the action; an exception it throws is logged as a warning.</summary>
    public static void CatchWarn(this ILogger logger, Action action) => logger.CatchWarn(() => { action(); return 0; });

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

    public static void Verbose(this ILogger logger, string format, params object[] args) => logger.Log(LoggingLevel.VERBOSE, string.Format(format, args));
    public static void LogMessage(this ILogger logger, LoggingLevel level, string format, params object[] args) => logger.Log(level, string.Format(format, args));
    public static void Warn(this ILogger logger, string format, params object[] args) => logger.Log(LoggingLevel.WARN, string.Format(format, args));
    public static void Error(this ILogger logger, string format, params object[] args) => logger.Log(LoggingLevel.ERROR, string.Format(format, args));
    public static void Error(this ILogger logger, Exception exception, string format, params object[] args) => logger.Log(LoggingLevel.ERROR, string.Format(format, args), exception);
    /// <summary>Logs the exception as a warning, not as an error that is reported.</summary>
    public static void LogException(this ILogger logger, LoggingLevel level, Exception exception, string message) => logger.Log(level, message, exception);

    public static void LogExceptionSilently(this ILogger logger, Exception exception) => logger.Log(LoggingLevel.WARN, exception.Message, exception);

    /// <summary>Runs the action; an exception it throws is logged and goes no further.</summary>
    public static void CatchIgnore(this ILogger logger, Action action)
    {
      try
      {
        action();
      }
      catch (Exception e)
      {
        logger.LogExceptionSilently(e);
      }
    }

    /// <summary>Runs the action; an exception it throws is logged as an error and goes no further.</summary>
    public static void Catch(this ILogger logger, Action action)
    {
      try
      {
        action();
      }
      catch (Exception e)
      {
        logger.LogException(e);
      }
    }

    /// <summary>Runs the action; an exception it throws is logged silently and goes no further.</summary>
    public static void CatchSilent(this ILogger logger, Action action) => logger.CatchIgnore(action);

    /// <summary>The function's result, or default with the exception logged.</summary>
    public static T Catch<T>(this ILogger logger, Func<T> func)
    {
      try
      {
        return func();
      }
      catch (Exception e)
      {
        logger.LogException(e);
        return default;
      }
    }

    public static void LogEnvironmentVariables(this ILogger logger)
    {
      if (!logger.IsEnabled(LoggingLevel.VERBOSE)) return;
      foreach (System.Collections.DictionaryEntry variable in Environment.GetEnvironmentVariables())
        logger.Verbose($"Environment variable {variable.Key}={variable.Value}");
    }
  }
}
