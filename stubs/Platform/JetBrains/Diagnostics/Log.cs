// Stand-in for the vendor platform's Log: hands out logging categories and passes every event
// to the root listeners attached for a lifetime (see JetBrains.Util.Logging.Logger). With no
// listener attached, errors go to the standard error stream. Where log filters are added, an
// event passes when none denies it and one accepts it.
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

    private static JetBrains.Util.Logging.IFilter[] ourFilters = Array.Empty<JetBrains.Util.Logging.IFilter>();

    public static ILog Root { get; } = GetLog("");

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

    /// <summary>Where GetLog takes its categories from; when null, they go to the root listeners.</summary>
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

    /// <summary>A factory whose categories append their events, of every level, to the file until the lifetime ends.</summary>
    public static ILogFactory CreateFileLogFactory(Lifetime lifetime, string path) => new FileLogFactory(lifetime, new JetBrains.Util.Logging.FileLogEventListener(path));

    private sealed class FileLogFactory : ILogFactory
    {
      private readonly Lifetime myLifetime;
      private readonly ILogEventListener myListener;

      public FileLogFactory(Lifetime lifetime, ILogEventListener listener)
      {
        myLifetime = lifetime;
        myListener = listener;
      }

      public ILog GetLog(string category) => new FileLogCategory(category, this);

      private sealed class FileLogCategory : ILogger
      {
        private readonly FileLogFactory myFactory;

        public FileLogCategory(string category, FileLogFactory factory)
        {
          Category = category;
          myFactory = factory;
        }

        public string Category { get; }
        public bool IsEnabled(LoggingLevel level) => myFactory.myLifetime.IsAlive;

        public void Log(LoggingLevel level, string message, Exception exception = null)
        {
          if (IsEnabled(level)) myFactory.myListener.OnLogEvent(new LogEvent(DateTime.Now, level, Category, message, exception));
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
