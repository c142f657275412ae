/*
 * Holds one monitoring issue: an id, a data kind, a start, an optional end, optional closed time
 * ranges, an optional open range start and a payload. The constructor is private, so instances
 * come only from the static factories. The multi-range factory takes start and end from its range
 * list. End and OpenedRangeStart stay settable after creation; the other members are fixed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace DPA.Monitoring.Services
{
  public sealed class Issue
  {
    private Issue(
      int id,
      MonitoringDataKind kind,
      DateTime start,
      DateTime? end,
      [CanBeNull] List<(DateTime StartTime, DateTime EndTime)>? ranges,
      DateTime? openedRangeStart,
      [CanBeNull] IssuePayload payload
    )
    {
      Id = id;
      Kind = kind;
      Start = start;
      // A null payload is replaced by the shared empty payload, so Payload is never null.
      Payload = payload ?? IssuePayload.EmptyPayload;
      End = end;
      Ranges = ranges;
      OpenedRangeStart = openedRangeStart;
    }

    public static Issue CreateIssueWithMultipleRanges(
      int id,
      MonitoringDataKind kind,
      List<(DateTime StartTime, DateTime EndTime)> ranges,
      DateTime? openedRangeStart,
      TimeSpan duration,
      [CanBeNull] IssuePayload payload
    )
    {
      // Needs a non-empty list, since First() throws on an empty one; ranges
      // [(1:00,1:05),(2:00,2:10)] give start 1:00 and end 2:10.
      DateTime start = ranges.First().StartTime;
      DateTime? end = ranges.Last().EndTime;
      return new Issue(id, kind, start, end, ranges, openedRangeStart, payload);
    }

    public static Issue CreateIssue(
      int id,
      MonitoringDataKind kind,
      DateTime start,
      DateTime end,
      [CanBeNull] IssuePayload payload
    )
    {
      return new Issue(id, kind, start, end, null, null, payload);
    }

    public static Issue CreateIssueWithoutEnd(
      int id,
      MonitoringDataKind kind,
      DateTime start,
      [CanBeNull] IssuePayload payload)
    {
      return new Issue(id, kind, start, null, null, null, payload);
    }

    /// <summary>
    /// Placeholder issue with id 0, no end, no ranges and the empty payload.
    /// </summary>
    public static Issue CreateStub(DateTime start) => new(0, MonitoringDataKind.ManagedMemoryUsage, start, null, null, null, payload: null);

    public MonitoringDataKind Kind { get; }

    public DateTime Start { get; }

    public DateTime? End { get; set; }

    public List<(DateTime StartTime, DateTime EndTime)>? Ranges { get; }

    public DateTime? OpenedRangeStart { get; set; }

    [NotNull]
    public IssuePayload Payload { get; }

    public int Id { get; }
  }
}
