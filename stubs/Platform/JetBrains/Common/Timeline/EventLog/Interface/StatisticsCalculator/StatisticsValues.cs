// Stand-in for the profiling engine's calculated statistics of an event log (of a chunk or of the
// whole log): one value per statistic of the layer.
namespace JetBrains.Common.Timeline.EventLog.Interface.StatisticsCalculator
{
  public sealed class StatisticsValues
  {
    public StatisticsValues(double[] values) { Values = values; }
    public double[] Values { get; }
  }
}
