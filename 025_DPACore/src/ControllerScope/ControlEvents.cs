/*
 * Forwards a CLR data provider's session-start, stop-reason and log-report events into a
 * ControlEvents instance. No handler writes the target directly. Each one queues its write on the
 * given sequential scheduler under the lifetime, so updates reach ControlEvents in order on that
 * scheduler, and every subscription ends with the lifetime. ControlEvents exposes the writable
 * properties as read-only views through IControlEvents.
 */
using System;
using DPA.Core.DataCollector;
using DPA.Core.DataCollector.Dal;
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using ProfilerSessionDataProvider = JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;
using JetBrains.Util.Logging;

namespace DPA.Core.ControllerScope
{
  public static class ControlEventsEx
  {
    [NotNull] private static readonly ILogger ourLogger = Logger.GetLogger<IControlEvents>();

    /// <summary>
    /// Each call adds three more subscriptions, so calling it twice for the same target forwards
    /// every event twice.
    /// </summary>
    public static void GenerateControlEvents(
      this IClrDataProvider clrDataProvider,
      MediatorSessionId sessionId,
      ControlEvents controlEvents,
      [NotNull] SequentialScheduler scheduler,
      Lifetime lifetime)
    {
      ourLogger.Verbose($"{nameof(GenerateControlEvents)}, sessionId: {sessionId}");

      void OnSessionStarted(SessionStarted sessionStarted)
      {
        void ForwardSessionStarted()
        {
          ourLogger.Verbose($"Set {nameof(ControlEvents.SessionStartedController)} sessionId: {sessionId} {sessionStarted}");
          controlEvents.SessionStartedController.Value = sessionStarted;
        }

        ourLogger.Verbose($"Schedule {nameof(ControlEvents.SessionStartedController)} sessionId: {sessionId} {sessionStarted}");
        // The started task is not awaited: the handler returns at once, and the property is set
        // later when the scheduler runs the queued work.
        lifetime.Start(scheduler, ForwardSessionStarted).NoAwait();
      }

      clrDataProvider.SessionStarted.Advise(lifetime, OnSessionStarted);

      // A null stop reason is skipped. Any other value is queued on the scheduler the same way as
      // the session start.
      clrDataProvider.StopReason.AdviseNotNull(
        lifetime,
        reason => lifetime.Start(scheduler, () => controlEvents.StopReasonController.Value = reason).NoAwait());

      clrDataProvider.OnLogReport.Advise(lifetime, logReport =>
      {
        void ForwardLogReports()
        {
          // The report is added to the list before its severity is checked, so a report with an
          // unknown severity is still recorded before the exception below is thrown.
          controlEvents.LogReports.Add(logReport);
          switch (logReport.Severity)
          {
            case ProfilerSessionDataProvider.LogSeverity.Info:
              ourLogger.Verbose($"{nameof(IClrDataProvider.OnLogReport)} sessionId: {sessionId} {logReport.Message}");
              break;
            case ProfilerSessionDataProvider.LogSeverity.Warning:
              ourLogger.Warn($"{nameof(IClrDataProvider.OnLogReport)} sessionId: {sessionId} {logReport.Message}");
              break;
            case ProfilerSessionDataProvider.LogSeverity.Error:
              ourLogger.Error($"{nameof(IClrDataProvider.OnLogReport)} sessionId: {sessionId} {logReport.Message}");
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
        }

        lifetime.Start(scheduler, ForwardLogReports).NoAwait();
      });
    }
  }

  [UsedImplicitly]
  public class ControlEvents : IControlEvents
  {
    public IReadonlyProperty<SessionStarted> SessionStarted => SessionStartedController;

    /// <summary>
    /// Writable backing for SessionStarted, set only through the scheduler by
    /// GenerateControlEvents.
    /// </summary>
    public readonly ViewableProperty<SessionStarted> SessionStartedController = new();

    public ListEvents<LogReport> LogReports { get; } = ListEvents<LogReport>.Create("ControlEvents.LogReports");

    /// <summary>
    /// Writable backing for StopReason, which exposes it read-only.
    /// </summary>
    public readonly ViewableProperty<CollectorSessionStopReason> StopReasonController = new();

    public IReadonlyProperty<CollectorSessionStopReason> StopReason => StopReasonController;
  }
}
