// Stand-in for the vendor platform's TimePerformanceAggregator: aggregates durations (in
// milliseconds).
using System;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Logging
{
  public sealed class TimePerformanceAggregator : PerformanceAggregator<TimePerformanceAggregator>
  {
    public TimePerformanceAggregator(Lifetime lifetime, ILogger logger, string name) : base(lifetime, logger, name) { }

    public void AddValue(TimeSpan duration) => Add(duration.TotalMilliseconds);
  }
}
