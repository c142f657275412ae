// Stand-in for the vendor platform's Log: hands out logging categories and passes every event
// to the root listeners attached for a lifetime (see JetBrains.Util.Logging.Logger). With no
// listener attached, errors go to the standard error stream. Once a default factory is set, every
// category (also one handed out before) logs through the category that factory makes. Where log
// filters are added, an event passes when none denies it and one accepts it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Diagnostics.Internal;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Diagnostics
{
  public static class Log
  {
    private static readonly object ourLock = new object();
    private static KeyValuePair<LoggingLevel, Action<LogEvent>>[] ourListeners = Array.Empty<KeyValuePair<LoggingLevel, Action<LogEvent>>>();

    public static ILog Root { get; } = GetLog("");

    private static JetBrains.Util.Logging.IFilter[] ourFilters = Array.Empty<JetBrains.Util.Logging.IFilter>();

    public static void AddFilter(Lifetime lifetime, JetBrains.Util.Logging.IFilter filter) =>
      lifetime.Bracket(
        () => { lock (ourLock) ourFilters = new List<JetBrains.Util.Logging.IFilter>(ourFilters) { filter }.ToArray(); },
        () => { lock (ourLock) ourFilters = Array.FindAll(ourFilters, f => f != filter); });

    private static bool PassesFilters(LogEvent logEvent)
    {
      var filters = ourFilters;
      if (filters.Length == 0) return true;
      var accepted = false;
      foreach (var filter in filters)
      {
        var decision = filter.Filter(logEvent);
        if (decision == JetBrains.Util.Logging.FilterDecision.Deny) return false;
        accepted |= decision == JetBrains.Util.Logging.FilterDecision.Accept;
      }
      return accepted;
    }

    public static ILogFactory DefaultFactory { get; set; }

    public static string DefaultFormat(DateTime date, LoggingLevel level, string category, Thread thread, string message, Exception exception)
    {
      var text = $"{date:HH:mm:ss.fff} |{level.ToString()[0]}| {category,-40} | {thread.Name ?? thread.ManagedThreadId.ToString(),-20} | {message}";
      return (exception == null ? text : text + Environment.NewLine + exception) + Environment.NewLine;
    }

    public static TextWriterLogFactory CreateFileLogFactory(Lifetime lifetime, string path, bool append = false, LoggingLevel enabledLevel = LoggingLevel.VERBOSE)
    {
      var directory = Path.GetDirectoryName(path);
      if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
      var writer = new StreamWriter(path, append);
      lifetime.OnTermination(writer);
      return new TextWriterLogFactory(writer, enabledLevel);
    }

    public static ILog GetLog(string category) => new LogCategory(category);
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
      if (!PassesFilters(logEvent)) return;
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
      public bool IsEnabled(LoggingLevel level) => DefaultFactory?.GetLog(Category).IsEnabled(level) ?? JetBrains.Diagnostics.Log.IsEnabled(level);

      public void Log(LoggingLevel level, string message, Exception exception = null)
      {
        if (DefaultFactory is { } factory)
        {
          factory.GetLog(Category).Log(level, message, exception);
          return;
        }
        if (!IsEnabled(level)) return;
        Publish(new LogEvent(DateTime.Now, level, Category, message, exception));
      }
    }
  }
}
