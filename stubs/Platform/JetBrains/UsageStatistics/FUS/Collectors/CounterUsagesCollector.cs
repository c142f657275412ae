// Stand-in for the vendor platform's CounterUsagesCollector: a component whose group of events
// counts feature usages.
using JetBrains.UsageStatistics.FUS.EventLog;

namespace JetBrains.UsageStatistics.FUS.Collectors
{
  public abstract class CounterUsagesCollector
  {
    public abstract EventLogGroup GetGroup();
  }
}
