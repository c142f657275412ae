using DPA.Core.DataCollector;

namespace DPA.Core.Processing
{
  /// <summary>
  /// What the collector collects for a session: the providers, how often counters are read and
  /// which metrics and counters. The default collects nothing.
  /// </summary>
  public readonly record struct CollectorParameters(
    CollectFlags Flags,
    int RefreshInterval,
    MetricsProviderInfo MetricsProviderInfo,
    CountersProviderInfo[] EventCountersProviders)
  {
    public bool IsEmpty => Flags == CollectFlags.None;
  }
}
