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

    public static void LogMeasuredTime(this ILogger logger, string name, long milliseconds) => logger.Info($"{name}: {milliseconds} ms");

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
