/*
 * Serves the shell model's MeasurePerformance call. Each call starts feeding typing-handler
 * durations into a hotspot watchdog and returns a result whose Stop signal ends the measurement.
 * Stopping attaches a temporary log listener to the calling thread and then terminates the
 * watchdog's lifetime. Structured messages logged in the "MeasurePerformanceHost" category on that
 * thread while this happens reach the result's Log signal.
 */
using System.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Application;
using JetBrains.Application.Logging;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.Backend.Features.Components
{
  [ShellComponent]
  public class MeasurePerformanceHost
  {
    public MeasurePerformanceHost(TextControlTypingHandlers typingHandlers, RdShellModel shellModel)
    {
      shellModel.MeasurePerformance.SetSync((measuringLifetime, name) =>
      {
        var result = new BindableMeasurePerformanceResult();

        // A nested lifetime lets Stop end the watchdog and the TypeFinished subscription early,
        // while the measuring lifetime still ends them if Stop never comes.
        var watchdogLifetimeDefinition = measuringLifetime.CreateNested();
        var logger                     = Logger.GetLogger("MeasurePerformanceHost");
        var watchdog = new HotspotWatchdog(watchdogLifetimeDefinition.Lifetime, logger, "TypingHandlers").WithDefaultQuantiles();

        // Each finished typing action adds its duration in milliseconds as one sample.
        typingHandlers.TypeFinished.Advise(watchdogLifetimeDefinition.Lifetime, timespan => watchdog.AddValue(timespan.TotalMilliseconds));

        result.Stop.SetVoid(_ =>
        {
          // The listener lives only for this Lifetime.Using block, so it is removed right after
          // the watchdog lifetime is terminated.
          Lifetime.Using(logListenerLifetime =>
          {
            var listener = new MeasurePerformanceLogListener(Thread.CurrentThread, "MeasurePerformanceHost", result.Log);
            // The listener is added before Terminate so that anything logged during termination
            // can be caught.
            LogManager.Instance.AddOmnipresentLogger(logListenerLifetime, listener, LoggingLevel.TRACE);
            watchdogLifetimeDefinition.Terminate();
          });
        });

        return result;
      }); 
    }

    protected class MeasurePerformanceLogListener : ILogEventListener
    {
      private readonly Thread myThread;
      private readonly string myCategory;
      private readonly ISignal<string> myLog;

      public MeasurePerformanceLogListener(Thread thread, string category, ISignal<string> log)
      {
        myThread = thread;
        myCategory = category;
        myLog = log;
      }

      public void OnLogEvent(LogEvent logEvent)
      {
        // Only events logged on the thread that ran Stop are forwarded, so logging in the same
        // category from other threads is ignored.
        if (Thread.CurrentThread != myThread) return;

        if (logEvent.IsStructured && logEvent.Category == myCategory)
          myLog.Fire(logEvent.FullMessage);
      }
    }
  }
}
