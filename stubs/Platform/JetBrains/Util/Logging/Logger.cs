// Stand-in for the vendor platform's Logger: hands out ILogger categories, holds the log folder
// (the JETLOGS environment variable, else JetLogs in the temporary folder) and attaches root
// listeners for a lifetime.
// With file logging enabled, Init writes the log to LogFileName.
using System;
using System.IO;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Logging
{
  public static class Logger
  {
    /// <summary>The environment variable that names the log folder.</summary>
    public const string JETLOGS_DIRECTORY_ENV_VARIABLE = "JETLOGS";

    public static FileSystemPath LogFolderPath { get; set; } = FileSystemPath.Parse(
      Environment.GetEnvironmentVariable(JETLOGS_DIRECTORY_ENV_VARIABLE) is { Length: > 0 } folder ? folder : Path.Combine(Path.GetTempPath(), "JetLogs"));

    /// <summary>The file the log is written to, when a file listener was attached; else null.</summary>
    public static FileSystemPath LogFileName { get; set; }

    public static ILogger GetLogger(string category) => (ILogger)Log.GetLog(category);
    public static ILogger Interface => GetLogger("Interface");
    public static ILogger Root => (ILogger)Log.Root;
    public static ILogger GetLogger(Type type) => (ILogger)Log.GetLog(type);
    public static ILogger GetLogger<T>() => GetLogger(typeof(T));

    /// <summary>Logs an error with the message when the condition does not hold.</summary>
    public static void Assert(bool condition, string message)
    {
      if (!condition) Interface.Error(message);
    }

    public static void AttachRootListener(Lifetime lifetime, ILogEventListener listener, LoggingLevel level)
    {
      Log.AttachListener(lifetime, level, listener.OnLogEvent);
    }

    /// <summary>Deletes the log files of the folder that are older than a week.</summary>
    public static void CleanupOldLogFiles(FileSystemPath folder)
    {
      foreach (var file in folder.GetChildFiles("*.log"))
      {
        if (File.GetLastWriteTimeUtc(file.FullPath) < DateTime.UtcNow.AddDays(-7)) GetLogger(typeof(Logger)).CatchIgnore(file.DeleteFile);
      }
    }

    public static bool IsFileLoggingEnabled { get; set; }

    private static LifetimeDefinition ourFileLogging;

    /// <summary>With file logging enabled, writes the log to LogFileName at the log manager's root level (INFO at least).</summary>
    public static void Init()
    {
      ourFileLogging?.Terminate();
      ourFileLogging = null;
      if (!IsFileLoggingEnabled || LogFileName.IsEmpty) return;
      ourFileLogging = Lifetime.Define();
      var level = LogManager.Instance.RootLevel > LoggingLevel.INFO ? LogManager.Instance.RootLevel : LoggingLevel.INFO;
      AttachRootListener(ourFileLogging.Lifetime, new FileLogEventListener(LogFileName), level);
    }

    /// <summary>The function's result, or the fallback where it throws.</summary>
    /// <summary>The function's result; an exception other than a cancellation is logged and gives default.</summary>
    public static T CatchButOperationCanceledException<T>(Func<T> function)
    {
      try { return function(); }
      catch (OperationCanceledException) { throw; }
      catch (Exception exception) { LogException(exception); return default; }
    }

    /// <summary>The function's result; an exception other than a cancellation is dropped and gives default.</summary>
    public static T CatchIgnoreButOperationCanceledException<T>(Func<T> function)
    {
      try { return function(); }
      catch (OperationCanceledException) { throw; }
      catch (Exception) { return default; }
    }

    /// <summary>Runs the action; an exception other than a cancellation is dropped.</summary>
    public static void CatchIgnoreButOperationCanceledException(Action action) => CatchIgnoreButOperationCanceledException(() => { action(); return 0; });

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

    /// <summary>Runs the action; an exception it throws is dropped.</summary>
    public static void CatchIgnore(Action action)
    {
      try { action(); }
      catch (Exception) { }
    }

    /// <summary>Logs the message in the category of the type, at the trace level.</summary>
    public static void DebugOrTrace<T>(string message) => GetLogger<T>().Trace(message);

    public static void LogException(Exception exception) => Log.Root.Error(exception);

    public static void LogException(string message, Exception exception) => Log.Root.Error(exception, message);

    /// <summary>Runs the action; an exception it throws is logged and not rethrown.</summary>
    public static void Catch(Action action) => Log.Root.Catch(action);

    /// <summary>Runs the function; an exception it throws is logged and the default value given back.</summary>
    public static T Catch<T>(Func<T> function) => Log.Root.Catch(function);

    /// <summary>Runs the action; an exception it throws is logged at the verbose level only.</summary>
    public static void CatchSilent(Action action)
    {
      try { action(); }
      catch (Exception e) { Log.Root.Verbose(e.ToString()); }
    }

    /// <summary>Runs the function; an exception it throws is logged at the verbose level only, and the value given back instead.</summary>
    public static T CatchSilent<T>(Func<T> function, T valueOnFailure)
    {
      try { return function(); }
      catch (Exception e) { Log.Root.Verbose(e.ToString()); return valueOnFailure; }
    }
    public static void LogError(string message) => Log.Root.Error(message);

    /// <summary>Logs the message, formatted with its arguments, as an error.</summary>
    public static void LogError(string format, params object[] args) => Log.Root.Error(string.Format(format, args));

    /// <summary>Logs the failure, formatted with its arguments, as an error.</summary>
    public static void Fail(string format, params object[] args) => Log.Root.Error(string.Format(format, args));
  }
}
