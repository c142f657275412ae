// Stand-in for the vendor platform's Logger: hands out ILogger categories, holds the log folder
// (the JETLOGS environment variable, else JetLogs in the temporary folder) and attaches root
// listeners for a lifetime.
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
    public static ILogger GetLogger(Type type) => (ILogger)Log.GetLog(type);
    public static ILogger GetLogger<T>() => GetLogger(typeof(T));

    public static void AttachRootListener(Lifetime lifetime, ILogEventListener listener, LoggingLevel level)
    {
      Log.AttachListener(lifetime, level, listener.OnLogEvent);
    }

    public static void LogException(Exception exception) => Log.Root.Error(exception);

    /// <summary>Runs the action; an exception it throws is logged and not rethrown.</summary>
    public static void Catch(Action action) => Log.Root.Catch(action);
    public static void LogError(string message) => Log.Root.Error(message);
  }
}
