using System;
using System.Collections.Generic;
using JetBrains.Application.Hosting;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Platform;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Product
{
  /// <summary>
  /// The backend's program: it writes its log to backend.&lt;start time&gt;.log in the log folder,
  /// keeps the errors logged until the shell can send them to the IDE, traces the runtime's events
  /// that JET_BACKEND_RUNTIME_EVENTS names, and starts the shell of the backend product.
  /// </summary>
  public static class RiderBackendProgram
  {
    private static readonly object ourStartupLogLock = new object();
    private static List<LogEvent> ourStartupLog;
    private static LifetimeDefinition ourStartupLogCollector;

    public static int Main(string[] args)
    {
      using var program = Lifetime.Define(Lifetime.Eternal, nameof(RiderBackendProgram));
      Logger.AttachRootListener(program.Lifetime, new FileLogEventListener(Logger.LogFolderPath / "backend.{pdate}.log"), LoggingLevel.INFO);
      StartStartupLogCollector(program.Lifetime);
      RuntimeEventTracingLauncher.Start(program.Lifetime);
      return ProductHost.Run(program.Lifetime, args, typeof(IRiderProductEnvironmentZone));
    }

    /// <summary>Collects the errors logged from now on, until they are flushed or the lifetime ends.</summary>
    private static void StartStartupLogCollector(Lifetime lifetime)
    {
      lock (ourStartupLogLock)
      {
        ourStartupLog = new List<LogEvent>();
        ourStartupLogCollector = lifetime.CreateNested();
      }
      Logger.AttachRootListener(ourStartupLogCollector.Lifetime, new StartupLogCollector(), LoggingLevel.ERROR);
    }

    /// <summary>Hands the errors collected since the start to the listener, and stops collecting.</summary>
    public static void FlushStartupLogCollector(Action<LogEvent> listener)
    {
      List<LogEvent> events;
      lock (ourStartupLogLock)
      {
        ourStartupLogCollector?.Terminate();
        ourStartupLogCollector = null;
        events = ourStartupLog ?? new List<LogEvent>();
        ourStartupLog = null;
      }
      foreach (var logEvent in events)
        listener(logEvent);
    }

    private sealed class StartupLogCollector : ILogEventListener
    {
      public void OnLogEvent(LogEvent logEvent)
      {
        lock (ourStartupLogLock)
          ourStartupLog?.Add(logEvent);
      }
    }
  }
}
