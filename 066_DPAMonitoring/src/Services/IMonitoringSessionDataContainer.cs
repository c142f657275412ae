using System;
using System.Collections.Generic;
using DPA.Core.ControllerScope;
using DPA.Core.Settings;
using DPA.Core.Session;
using DPA.Core.SolutionComponents;
using DPA.Monitoring.Services.Issues;
using JetBrains.Common.Timeline.Framework.Interface.EventJournal;

namespace DPA.Monitoring.Services
{
  /// <summary>
  /// What the monitoring keeps of one process: its timeline of values and events, its counters and
  /// its issues, with the session's settings, statistics and suppression service.
  /// </summary>
  public interface IMonitoringSessionDataContainer
  {
    event EventHandler IssuesUpdated;
    IEventJournal Timeline { get; }
    JetBrains.Rider.Model.ProtocolSession ProtocolSession { get; }
    IMonitoringSessionStatistics SessionStatistics { get; }
    ISuppressService SuppressService { get; }
    IMonitoringSharedSettings Settings { get; }
    ClrSessionTickCalculator TickCalculator { get; }
    MonitoringDataContainer MonitoringContainer { get; }
    IControlEvents ControlEvents { get; }
    ProcessLifetime ProcessLifetime { get; }
    /// <summary>The time of the last timer tick.</summary>
    DateTime Now { get; }
    IEnumerable<Counter> Counters { get; }
    string SnapshotPath { get; }
    bool IsNative { get; }
    (int Count, int Filtered, int Muted, int Original) GetIssueCount();
    IIssue GetIssue(int index, bool includeFiltered);
    void SetCounter(Counter counter);
    void AddValue(MonitoringDataKind kind, double value);
    void AddValue(MonitoringDataKind kind, long value);
    void AddEvent(MonitoringDataKind kind, DateTime start, DateTime end);
    IIssue AddIssueWithMultipleRanges(MonitoringDataKind kind, IEnumerable<(DateTime start, DateTime end)> ranges, TimeSpan duration, IssuePayload payload);
    void AddIssueRanges(IIssue issue, IEnumerable<(DateTime start, DateTime end)> ranges);
    IIssue AddIssue(MonitoringDataKind kind, DateTime start, DateTime end, IssuePayload payload);
    IIssue StartIssue(MonitoringDataKind kind, DateTime start, IssuePayload payload);
    IIssue StartExpandableIssue(MonitoringDataKind kind, DateTime start, IssuePayload payload);
    void MoveExpandableIssueEnd(IIssue issue, DateTime end);
    void StopIssue(IIssue issue, DateTime end);
    void RemoveIssue(IIssue issue);
    int GetIssueIndex(IIssue issue);
    int GetNearestIssueIndex(DateTime time);
    void SetIssueKindVisibility(MonitoringDataKind kind, bool hidden);
    void SetIssueMuted(IIssue issue, bool muted);
    IEnumerable<MonitoringDataKind> VisibleIssueKinds { get; }
    bool MutedIssueVisibility { get; set; }
    void DontRemoveSnapshot();
  }

  /// <summary>Asks for a finished session's snapshot to be analysed, or for that to be dropped.</summary>
  public interface IAutoProfilingTrigger
  {
    void RequestAnalysis(string snapshotPath);
    void DiscardAnalysis(string snapshotPath);
  }

  /// <summary>The licence of the monitoring as the IDE knows it, and the requests to check it or start a trial.</summary>
  public interface ILicenseService
  {
    JetBrains.Collections.Viewable.IViewableProperty<bool?> IsLicensed { get; }
    JetBrains.Collections.Viewable.ISignal<JetBrains.Core.Unit> CheckLicense { get; }
    JetBrains.Collections.Viewable.ISignal<JetBrains.Core.Unit> StartTrialLicense { get; }
  }
}
