// Stand-in for the vendor platform's usage statistics counters: kept in memory for the process, each
// made when it is first asked for; nothing is sent anywhere.
using System.Collections.Concurrent;
using JetBrains.DataFlow;

namespace JetBrains.Application.ActivityTrackingNew
{
  [ShellComponent]
  public class UsageStatisticsCounters : IUsageStatisticsCounters
  {
    private readonly ConcurrentDictionary<string, IProperty<UsageStatisticsCounter>> myCounters =
      new ConcurrentDictionary<string, IProperty<UsageStatisticsCounter>>();

    public IProperty<bool> IsAvailable { get; } = new Property<bool>("UsageStatisticsCounters.IsAvailable", true);

    public IProperty<UsageStatisticsCounter> GetCounter(string id) =>
      myCounters.GetOrAdd(id, _ => new Property<UsageStatisticsCounter>("UsageStatisticsCounters." + id, new UsageStatisticsCounter(id)));
  }
}
