using System;
using System.Collections.Generic;
using JetBrains.Common.Util.DataPipes;

namespace DPA.Monitoring.Services.Issues
{
  /// <summary>
  /// A problem the monitoring found in a session: its kind, its time span (or its ranges), what it
  /// records, and whether the user muted it.
  /// </summary>
  public interface IIssue
  {
    int Id { get; }
    MonitoringDataKind Kind { get; }
    DateTime Start { get; }
    /// <summary>Null while the problem is still ongoing.</summary>
    DateTime? End { get; }
    /// <summary>Null for an issue of one span.</summary>
    IReadOnlyList<(DateTime start, DateTime end)> Ranges { get; }
    IssuePayload Payload { get; }
    bool IsMuted { get; }
    IDataNotifier<bool> IsMutedNotifier { get; }
  }
}
