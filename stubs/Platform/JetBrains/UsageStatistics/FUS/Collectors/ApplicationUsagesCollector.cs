// Stand-in for the vendor platform's ApplicationUsagesCollector: a shell component that reports the
// state of the application (its metrics) to the feature-usage statistics when they are collected.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;

namespace JetBrains.UsageStatistics.FUS.Collectors
{
  public abstract class ApplicationUsagesCollector
  {
    public abstract EventLogGroup GetGroup();
    public abstract Task<ISet<MetricEvent>> GetMetricsAsync(Lifetime lifetime);
  }
}
