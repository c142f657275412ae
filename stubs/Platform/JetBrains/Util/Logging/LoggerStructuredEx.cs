// Stand-in for the vendor platform's LoggerStructuredEx: logs how long a piece of work took.
using System;
using System.Diagnostics;

namespace JetBrains.Util.Logging
{
  public static class LoggerStructuredEx
  {
    /// <summary>Logs the time from now until the cookie is disposed, under the name (with the message).</summary>
    public static IDisposable StopwatchCookie(this ILogger logger, string name, string message = null)
    {
      var stopwatch = Stopwatch.StartNew();
      return new Cookie(() => logger.Info($"{name}{(message == null ? "" : " (" + message + ")")}: {stopwatch.ElapsedMilliseconds} ms"));
    }

    /// <summary>Logs the measured time under the name, where it reaches the threshold (if one is given).</summary>
    public static void LogMeasuredTime(this ILogger logger, string name, long milliseconds, TimeSpan dynamicThreshold = default)
    {
      if (milliseconds >= dynamicThreshold.TotalMilliseconds) logger.Info($"{name}: {milliseconds} ms");
    }

    /// <summary>Logs the measured count under the name.</summary>
    public static void LogMeasuredCount(this ILogger logger, string name, long count) => logger.Info($"{name}: {count}");

    private sealed class Cookie : IDisposable
    {
      private Action myAction;
      public Cookie(Action action) { myAction = action; }
      public void Dispose()
      {
        myAction?.Invoke();
        myAction = null;
      }
    }
  }
}
