// Stand-in for the vendor platform's Log: hands out logging categories and passes every event
// to the root listeners attached for a lifetime (see JetBrains.Util.Logging.Logger). With no
// listener attached, errors go to the standard error stream.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Diagnostics
{
  public static class Log
  {
    private static readonly object ourLock = new object();
    private static KeyValuePair<LoggingLevel, Action<LogEvent>>[] ourListeners = Array.Empty<KeyValuePair<LoggingLevel, Action<LogEvent>>>();

    public static ILog Root { get; } = GetLog("");

    /// <summary>When set, hands out the categories instead of this class.</summary>
    public static ILogFactory DefaultFactory { get; set; }

    public static ILog GetLog(string category) => DefaultFactory?.GetLog(category) ?? new LogCategory(category);
    public static ILog GetLog(Type type) => GetLog(type.FullName ?? type.Name);
    public static ILog GetLog<T>() => GetLog(typeof(T));

    internal static void AttachListener(Lifetime lifetime, LoggingLevel level, Action<LogEvent> listener)
    {
      var entry = new KeyValuePair<LoggingLevel, Action<LogEvent>>(level, listener);
      lifetime.Bracket(
        () => { lock (ourLock) ourListeners = new List<KeyValuePair<LoggingLevel, Action<LogEvent>>>(ourListeners) { entry }.ToArray(); },
        () =>
        {
          lock (ourLock)
          {
            var list = new List<KeyValuePair<LoggingLevel, Action<LogEvent>>>(ourListeners);
            list.Remove(entry);
            ourListeners = list.ToArray();
          }
        });
    }

    internal static bool IsEnabled(LoggingLevel level)
    {
      var listeners = ourListeners;
      if (listeners.Length == 0) return level <= LoggingLevel.ERROR;
      foreach (var listener in listeners)
      {
        if (level <= listener.Key) return true;
      }
      return false;
    }

    internal static void Publish(LogEvent logEvent)
    {
      var listeners = ourListeners;
      if (listeners.Length == 0)
      {
        if (logEvent.Level <= LoggingLevel.ERROR) Console.Error.WriteLine(logEvent.FullMessage);
        return;
      }
      foreach (var listener in listeners)
      {
        if (logEvent.Level > listener.Key) continue;
        try
        {
          listener.Value(logEvent);
        }
        catch (Exception e)
        {
          Console.Error.WriteLine("Log listener failed: " + e);
        }
      }
    }

    private sealed class LogCategory : ILogger
    {
      public LogCategory(string category) { Category = category; }

      public string Category { get; }
      public bool IsEnabled(LoggingLevel level) => JetBrains.Diagnostics.Log.IsEnabled(level);

      public void Log(LoggingLevel level, string message, Exception exception = null)
      {
        if (!IsEnabled(level)) return;
        Publish(new LogEvent(DateTime.Now, level, Category, message, exception));
      }
    }
  }
}
