// Stand-in for the vendor platform's SolutionUsagesCollector: a solution component that reports the
// state of the solution (its metrics) to the feature-usage statistics when they are collected.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;

namespace JetBrains.MelbeTra.Feature.Services.FeaturesStatistics
{
  public abstract class SolutionUsagesCollector
  {
    public abstract EventLogGroup GetGroup();
    public abstract Task<ISet<MetricEvent>> GetMetricsAsync(Lifetime lifetime);
  }
}
