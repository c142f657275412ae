// Stand-in for the vendor platform's Logger: hands out ILogger categories, holds the log folder
// (the JETLOGS environment variable, else JetLogs in the temporary folder) and attaches root
// listeners for a lifetime. With file logging enabled, Init writes the log to LogFileName at the
// root level of the log manager's configuration.
using System;
using System.IO;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Logging
{
  public static class Logger
  {
    public static FileSystemPath LogFolderPath { get; set; } = FileSystemPath.Parse(
      Environment.GetEnvironmentVariable("JETLOGS") is { Length: > 0 } folder ? folder : Path.Combine(Path.GetTempPath(), "JetLogs"));

    public static ILogger GetLogger(string category) => (ILogger)Log.GetLog(category);
    public static ILogger Interface => GetLogger("Interface");
    public static ILogger GetLogger(Type type) => (ILogger)Log.GetLog(type);
    public static ILogger GetLogger<T>() => GetLogger(typeof(T));

    public static void AttachRootListener(Lifetime lifetime, ILogEventListener listener, LoggingLevel level)
    {
      Log.AttachListener(lifetime, level, listener.OnLogEvent);
    }

    public static bool IsFileLoggingEnabled { get; set; }
    public static FileSystemPath LogFileName { get; set; } = FileSystemPath.Empty;

    private static LifetimeDefinition ourFileLogging;

    public static void Init()
    {
      ourFileLogging?.Terminate();
      ourFileLogging = null;
      if (!IsFileLoggingEnabled || LogFileName.IsEmpty) return;
      ourFileLogging = Lifetime.Define();
      AttachRootListener(ourFileLogging.Lifetime, new FileLogEventListener(LogFileName), LogManager.Instance.Configuration.Root.Level);
    }

    /// <summary>The function's result, or the fallback where it throws.</summary>
    public static T CatchIgnore<T>(Func<T> function, T fallback = default)
    {
      try
      {
        return function();
      }
      catch (Exception)
      {
        return fallback;
      }
    }

    public static void LogException(Exception exception) => Log.Root.Error(exception);
    public static void LogError(string message) => Log.Root.Error(message);
  }
}
