using System;
using System.Collections.Generic;

namespace DPA.Monitoring.Counters
{
  /// <summary>
  /// What a monitoring session reads of the process's counters and metrics: how often, which event
  /// counters (with their providers' event source guids), which meters, and how many time series
  /// and histograms at most.
  /// </summary>
  public sealed record CounterProtocolSessionSettings(
    int RefreshInterval,
    IReadOnlyList<string> Counters,
    IReadOnlyDictionary<string, Guid> CounterProviders,
    IReadOnlyList<string> Metrics,
    int MaxTimeSeries,
    int MaxHistograms);
}
