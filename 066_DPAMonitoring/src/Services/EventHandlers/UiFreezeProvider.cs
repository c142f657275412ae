/*
 * Reports UI freezes from message-check delay events and leaves out time the process spent stopped
 * in the debugger. Everything is wired in the constructor. The threshold and an optional cap on
 * the number of issues are read from settings once. Each delivered event is checked against the
 * threshold twice: before and after break time is removed. Without a cap, every qualifying freeze
 * becomes an issue. With a cap, freezes pass through a LimitedCountContainer ordered by delay, and
 * the issue of an entry the container hands back is removed once the new one is added.
 */
using System;
using DPA.Core.DataCollector.Dal.Win32k;
using DPA.Core.Session;
using DPA.Core.Settings;
using DPA.Core.Util;
using DPA.Monitoring.Services.Issues;
using JetBrains.Common.Util;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services.EventHandlers;

public class UiFreezeProvider
{
  public UiFreezeProvider(
    Lifetime lifetime, 
    IClrEvents clrEvents, 
    ClrSessionTickCalculator sessionTickCalculator,
    IMonitoringSessionDataContainer sessionDataContainer,
    IMonitoringSharedSettings settings,
    IDebuggerHandler debuggerHandler)
  {
    var thresholdMs = (long)settings.UiFreezeInspectionThreshold.Value.TotalMilliseconds;
    LimitedCountContainer<ExistingIssue>? existingIssues = null;
    // int.MaxValue means no cap, so no container is created.
    if (settings.UiFreezeIssuesCount.Value != int.MaxValue)
      existingIssues = new LimitedCountContainer<ExistingIssue>(
        settings.UiFreezeIssuesCount.Value, 
        (issue1, issue2) => issue2.DelayTimeMs.CompareTo(issue1.DelayTimeMs));
    
    debuggerHandler.WithDelayedEvent(clrEvents.OnMessageCheckDelay, lifetime, 
      x =>
      {
        // Break time can only shorten the delay, so an event already under the threshold is
        // dropped before any conversion.
        if (x.Event.DelayTimeMs < thresholdMs)
          return;
        var ticks = sessionTickCalculator.ToTicks(TimeSpan.FromMilliseconds(x.Event.DelayTimeMs));
        // Measures how much of the window ending at the event's timestamp, as long as the reported
        // delay, was spent in a debugger break.
        var delayTimeForProcess = sessionTickCalculator.ToTimeSpan(
          debuggerHandler.InBreakTime(x.Timestamp - ticks, x.Timestamp));
        var delayTimeMs = (uint)delayTimeForProcess.TotalMilliseconds;
        // Example: a 1000 ms delay with 400 ms of break leaves 600 ms, which passes a 500 ms
        // threshold and becomes the issue's duration, while start and end still span the full 1000
        // ms; a break at least as long as the delay gives 0.
        var noBreakTimeMs = delayTimeMs >= x.Event.DelayTimeMs ? 0 : (int)(x.Event.DelayTimeMs - delayTimeMs);
        var delayTimeMsWithoutBreakTime = (uint)noBreakTimeMs;
        if (delayTimeMsWithoutBreakTime < thresholdMs)
          return;
        var time = sessionTickCalculator.ToDateTime(x.Timestamp);
        if (existingIssues is null)
        {
          sessionDataContainer.AddIssue(
            kind: MonitoringDataKind.UiFreeze,
            start: time.Subtract(TimeSpan.FromMilliseconds(x.Event.DelayTimeMs)),
            end: time,
            new IssuePayload(
              MonitoringDataKind.UiFreeze,
              false,
              durationMetric: TimeSpan.FromMilliseconds(delayTimeMsWithoutBreakTime)));
          return;
        }

        var issue = new ExistingIssue(delayTimeMsWithoutBreakTime, null);
        var existing = existingIssues.Add(issue);
        // When the container hands back an entry that has no issue attached, this freeze is not
        // shown.
        if (existing is { HasValue: true, Value.Issue: null })
          return;
        issue.Issue = sessionDataContainer.AddIssue(
          kind: MonitoringDataKind.UiFreeze,
          start: time.Subtract(TimeSpan.FromMilliseconds(x.Event.DelayTimeMs)),
          end: time,
          new IssuePayload(
            MonitoringDataKind.UiFreeze,
            false,
            durationMetric: TimeSpan.FromMilliseconds(delayTimeMsWithoutBreakTime)));
        // The handed-back entry's issue gives way to the one just added.
        if (existing.HasValue)
          sessionDataContainer.RemoveIssue(existing.Value.Issue);
      });
  }

  private record ExistingIssue(
    uint DelayTimeMs,
    IIssue? Issue)
  {
    /// <summary>
    /// Redeclared with a setter so the issue can be attached after the entry is already in the
    /// container.
    /// </summary>
    public IIssue? Issue { get; set; } = Issue;
  }
}
