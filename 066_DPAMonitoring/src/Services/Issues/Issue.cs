/*
 * Represents one detected monitoring issue: an id, a kind, a start time, an optional end, an
 * optional list of time ranges and a payload, plus a muted flag that listeners can observe. The
 * factory methods decide which of end and ranges are set, and only the multi-range factory
 * supplies a list, so range edits do nothing on other issues. Start and id never change after
 * construction, which keeps the ordering used by sorted issue lists stable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace DPA.Monitoring.Services.Issues {
  internal sealed class Issue : IIssue {
    /// <summary>
    /// Holds the muted state; the constructor publishes it as IsMutedNotifier, so subscribers see
    /// each change made through IsMuted.
    /// </summary>
    private readonly IDataController<bool> myIsMuted = DataProviders.Create(false); 
    
    private Issue(int id, MonitoringDataKind kind, DateTime start, DateTime? end, [CanBeNull] List<(DateTime, DateTime)> ranges, IssuePayload payload) {
      Id = id;
      Kind = kind;
      Start = start;
      Payload = payload;
      End = end;
      Ranges = ranges;
      IsMutedNotifier = myIsMuted.Publish();
    }

    public static Issue CreateIssueWithMultipleRanges(int id, MonitoringDataKind kind, List<(DateTime, DateTime)> ranges, TimeSpan duration, IssuePayload payload) {
      // Start and end span the outer bounds: ranges (1:00–1:05) and (1:10–1:20) give 1:00 to 1:20.
      // An empty list makes First throw.
      DateTime start = ranges.First().Item1, end = ranges.Last().Item2;
      return new Issue(id, kind, start, end, ranges, payload);
    }

    public static Issue CreateIssue(int id, MonitoringDataKind kind, DateTime start, DateTime end, [CanBeNull] IssuePayload payload) {
      return new Issue(id, kind, start, end, null, payload);
    }

    public static Issue CreateIssueWithoutEnd(int id, MonitoringDataKind kind, DateTime start, [CanBeNull] IssuePayload payload) {
      return new Issue(id, kind, start, null, null, payload);
    }
    
    /// <summary>
    /// Probe for time-based searches: id 0 and kind None, with no end, ranges or payload.
    /// </summary>
    public static Issue CreateStub(DateTime start) {
      return new Issue(0, MonitoringDataKind.None, start, null, null, null);
    }

    public MonitoringDataKind Kind { get; }

    public DateTime Start { get; }

    public DateTime? End { get; set; }

    public List<(DateTime, DateTime)> Ranges { get; }
    IReadOnlyList<(DateTime, DateTime)> IIssue.Ranges => Ranges;

    public IssuePayload Payload { get; }

    public int Id { get; }

    public void RemoveLastRange() {
      // No-op without a range list; with an empty list RemoveAt(-1) throws.
      Ranges?.RemoveAt(Ranges.Count - 1);
    }

    public void AddRange(DateTime start, DateTime end) {
      Ranges?.Add((start, end));
    }

    public void SetEnd(DateTime end) {
      End = end;
    }

    public bool IsMuted {
      get => myIsMuted.Value;
      set => myIsMuted.Value = value;
    }

    public IDataNotifier<bool> IsMutedNotifier { get; }
  }
}
