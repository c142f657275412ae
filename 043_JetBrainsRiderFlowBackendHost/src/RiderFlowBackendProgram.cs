using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JetBrains.Application.Environment;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.RiderFlow.BackendHost
{
  /// <summary>
  /// The start of the game-engine plug-in's backend, a product of its own. The log events written
  /// from the time its assembly first runs are kept until the log host takes them; its main runs
  /// the shell's dispatcher until the frontend asks the backend to shut down.
  /// </summary>
  public static class RiderFlowBackendProgram
  {
    private static readonly List<LogEvent> ourStartupLogEvents = new List<LogEvent>();
    private static LifetimeDefinition ourStartupLogCollector;

    [ModuleInitializer]
    internal static void StartStartupLogCollector()
    {
      ourStartupLogCollector = Lifetime.Define(Lifetime.Eternal, "StartupLogCollector");
      Logger.AttachRootListener(ourStartupLogCollector.Lifetime, new StartupLogListener(), LoggingLevel.INFO);
    }

    /// <summary>Stops collecting and hands the events collected so far to the handler, in their order.</summary>
    public static void FlushStartupLogCollector(Action<LogEvent> handler)
    {
      ourStartupLogCollector?.Terminate();
      LogEvent[] events;
      lock (ourStartupLogEvents)
      {
        events = ourStartupLogEvents.ToArray();
        ourStartupLogEvents.Clear();
      }
      foreach (var logEvent in events) handler(logEvent);
    }

    [PublicStaticIntMain]
    public static int Main(Lifetime lifetime, IRiderSettings settings, ILogger logger, RdShellModel shellModel, ApplicationShutdownRequests shutdownRequests)
    {
      try
      {
        Console.WriteLine("Starting RiderFlow backend Port={0}", settings.Port);
        shellModel.ShutdownRequest.WhenTrue(lifetime, _ =>
        {
          logger.Verbose("Host shutdown has requested from frontend");
          shutdownRequests.ShutdownRequested();
          JetDispatcher.CurrentDispatcher.BeginInvokeShutdown();
        });
        JetDispatcher.Run();
        return 0;
      }
      catch (Exception e)
      {
        logger.Error(e.Message);
        return 1;
      }
    }

    private sealed class StartupLogListener : ILogEventListener
    {
      public void OnLogEvent(LogEvent logEvent)
      {
        lock (ourStartupLogEvents) ourStartupLogEvents.Add(logEvent);
      }
    }
  }
}
