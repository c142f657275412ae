// Stand-in for the vendor platform's usage statistics counter: how many times a feature was used.
using JetBrains.DataFlow;

namespace JetBrains.Application.ActivityTrackingNew
{
  public class UsageStatisticsCounter
  {
    public UsageStatisticsCounter(string id) { Count = new Property<int>("UsageStatisticsCounter." + id, 0); }

    public IProperty<int> Count { get; }
  }
}
