// Stand-in for the vendor platform's IUsageStatisticsCounters: the named counters of the uses of the
// IDE's features, which the features count up as they are used.
using JetBrains.DataFlow;

namespace JetBrains.Application.ActivityTrackingNew
{
  public interface IUsageStatisticsCounters
  {
    /// <summary>Whether the counters can be read yet.</summary>
    IProperty<bool> IsAvailable { get; }

    /// <summary>The counter of the name (null until it exists).</summary>
    IProperty<UsageStatisticsCounter> GetCounter(string id);
  }
}
