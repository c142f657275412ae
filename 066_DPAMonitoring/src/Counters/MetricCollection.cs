using System.Collections.Generic;

namespace DPA.Monitoring.Counters
{
  /// <summary>The meters (or meters' instruments, "Meter\Instrument") whose metrics the collector publishes, as its argument: comma-separated.</summary>
  public sealed class MetricCollection
  {
    public MetricCollection(IEnumerable<string> metrics) => MetricsArgs = string.Join(",", metrics);

    public string MetricsArgs { get; }
  }
}
