// Stand-in for the vendor platform's DataSizePerformanceAggregator: aggregates sizes (in bytes).
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.Logging
{
  public sealed class DataSizePerformanceAggregator : PerformanceAggregator<DataSizePerformanceAggregator>
  {
    public DataSizePerformanceAggregator(Lifetime lifetime, ILogger logger, string name) : base(lifetime, logger, name) { }

    public void AddValue(long bytes) => Add(bytes);
  }
}
