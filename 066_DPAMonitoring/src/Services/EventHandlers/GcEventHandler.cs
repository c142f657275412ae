/*
 * Turns CLR garbage-collection and allocation events into Gc session events and GC-pressure
 * issues. Start and stop events are queued with their session-timeline time and their arrival
 * time. A timer tick pairs them into Gc events once they are at least 100 ms old, then feeds the
 * pairs to an issue calculator if inspection is enabled. Allocation samples go into counters whose
 * largest entry in the issue's span names each pressure issue when it closes.
 */
using System;
using System.Collections.Generic;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.Session;
using DPA.Core.Settings;
using DPA.Monitoring.Services.EventHandlers.GcPressure;
using DPA.Monitoring.Services.Issues;
using JetBrains.Annotations;
using JetBrains.Common;
using JetBrains.Common.Util;
using JetBrains.Common.Util.Analysis;
using JetBrains.Common.Util.Metadata;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using Pressure = JetBrains.Common.Util.Analysis.Pressure;

namespace DPA.Monitoring.Services.EventHandlers
{
  public class GcEventHandler
  {
    private static readonly TimeSpan ourProcessingDelay = TimeSpan.FromMilliseconds(100);

    public GcEventHandler([NotNull] Lifetime lifetime, 
                          [NotNull] IMonitoringSessionDataContainer sessionDataContainer, 
                          [NotNull] IClrEvents source, 
                          [NotNull] ClrSessionTickCalculator sessionTickCalculator, 
                          [NotNull] TimerService timerService, 
                          [NotNull] IMonitoringSharedSettings settings, 
                          [NotNull] ICodebaseAccessService codebaseAccessService)
    {
      var gcPressureThresholdMs = settings.GcPressureTimeThreshold.Value;
      var gcPressureRatio = settings.GcPressureRatioThreshold.Value;
      var gcEvents = new List<GcEvent>();
      // The window argument is three times the pressure time threshold, with a one-second span.
      var allocationCounters = new AllocationCounters(sessionDataContainer.Now,
        gcPressureThresholdMs + gcPressureThresholdMs + gcPressureThresholdMs
        , TimeSpan.FromSeconds(1));

      var issueCalculator = new IssueCalculator<IIssue>(gcPressureRatio, 
        gcPressureThresholdMs,
        sessionDataContainer.Timeline.GetDateFromTimestamp(TimeSpan.Zero),
        () => sessionDataContainer.Now, t =>
      {
        // The payload starts mostly empty; duration and resolved name are filled in when the issue
        // stops.
        var payload = new IssuePayload(MonitoringDataKind.GcPressure, false, null, null, null, null, null, TimeSpan.Zero, null, null, null);
        allocationCounters.IsIssue = true;
        return sessionDataContainer.StartIssue(MonitoringDataKind.GcPressure, t, payload);
      }, (issue, t) =>
      {
        // The stop callback runs inside Calculate, which holds the allocationCounters lock, so
        // reading the counters here does not race the allocation handler.
        allocationCounters.IsIssue = false;
        
        var allocation = allocationCounters.GetMaxAllocation(sessionDataContainer.Now, issue.Start, t);
        issue.Payload.WithDurationMetric(t - issue.Start);
        issue.Payload.WithResolvedName(allocation);
        sessionDataContainer.StopIssue(issue, t);
      });

      source.OnGcStart.AdviseWithTimestamp(lifetime, gcStart =>
      {
        if (!sessionTickCalculator.CanConvert) 
          return;
        
        // Events are dropped until the tick calculator can convert timestamps. Now is kept as the
        // arrival time used for the processing delay.
        lock (gcEvents) gcEvents.Add(new GcEvent(sessionDataContainer.Timeline.GetTimestampFromDate(sessionTickCalculator.ToDateTime(gcStart.Timestamp)), sessionDataContainer.Now, false));
      });

      source.OnGcStop.AdviseWithTimestamp(lifetime, gcStop =>
      {
        if (!sessionTickCalculator.CanConvert) 
          return;
        
        lock (gcEvents) gcEvents.Add(new GcEvent(sessionDataContainer.Timeline.GetTimestampFromDate(sessionTickCalculator.ToDateTime(gcStop.Timestamp)), sessionDataContainer.Now, true));
      });

      source.OnAllocationTickWithCallstack.AdviseWithTimestamp(lifetime, allocation =>
      {
        if (!sessionTickCalculator.CanConvert) 
          return;

        lock (allocationCounters)
            allocationCounters.AddAllocation(sessionDataContainer.Now, sessionTickCalculator.ToDateTime(allocation.Timestamp),
                allocation.Event.Event.TypeID,
                allocation.Event.Event.TypeName,
                allocation.Event.Event.AllocationAmount);
      });

      // The issue calculator is disposed when the lifetime ends.
      lifetime.AddDispose(issueCalculator);

      timerService.Tick.Advise(lifetime, _ =>
      {
        var events = new List<PressureCalculatorInput>();
        lock (gcEvents)
        {
          int? gcStartIndex = null;
          for (var i = 0; i < gcEvents.Count; i++)
          {
            var gcEvent = gcEvents[i];
            // Events that arrived within the last 100 ms are left for a later tick. The list is in
            // arrival order, so the scan stops at the first such event.
            if (gcEvent.ReportTimestamp > sessionDataContainer.Now - ourProcessingDelay)
              break;
            // The first unmatched start waits for the next stop. A second start or an orphan stop
            // that arrives meanwhile matches neither branch and stays in the list.
            if (!gcStartIndex.HasValue && !gcEvent.IsStop)
              gcStartIndex = i;
            else if (gcStartIndex.HasValue && gcEvent.IsStop)
            {
              events.Add(new PressureCalculatorInput(gcEvents[gcStartIndex.Value].EventTimestamp, gcEvents[i].EventTimestamp));
              // The stop is removed first because its index is higher, so removing it does not
              // shift the start's index.
              gcEvents.RemoveAt(i);
              gcEvents.RemoveAt(gcStartIndex.Value);
              // For an adjacent pair at 0 and 1, i becomes -1, and the loop increment resumes at
              // 0, where the next unread event now sits.
              i -= 2;
              gcStartIndex = null;
            }
          }
        }

        // Gc events are written outside the gcEvents lock, so GC callbacks are not blocked by the
        // session container.
        foreach (var @event in events)
          sessionDataContainer.AddEvent(MonitoringDataKind.Gc, sessionDataContainer.Timeline.GetDateFromTimestamp(@event.Started), sessionDataContainer.Timeline.GetDateFromTimestamp(@event.Finished));

        // The setting is read on every tick, so toggling it takes effect without resubscribing. Gc
        // events are still recorded while it is off.
        if (!settings.IsEnabledGcPressureInspection.Value)
          return;

        lock (allocationCounters) issueCalculator.Calculate(events);
      });
    }

    /// <summary>
    /// EventTimestamp is on the session timeline and is used for the Gc event span. ReportTimestamp
    /// is the container's Now at arrival and is used only for the delay check.
    /// </summary>
    private readonly record struct GcEvent(TimeSpan EventTimestamp, DateTime ReportTimestamp, bool IsStop);
  }
}
