// Stand-in for the profiling engine's description of one statistic of a layer: the event type it
// counts, its kind and its index in the statistics' values.
namespace JetBrains.Common.Timeline.EventLog.Interface.Statistics
{
  public interface IStatisticsDescriptor
  {
    int EventType { get; }
    KnownStatistics ID { get; }
    int Index { get; }
  }
}
