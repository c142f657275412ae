// Stand-in for the profiling engine's KnownStatistics: the kinds of statistics an event log layer
// keeps (the timeline's overview reads 1 as the count and 2 as the sum).
namespace JetBrains.Common.Timeline.EventLog.Interface.Statistics
{
  public enum KnownStatistics
  {
    Count = 1,
    Sum = 2
  }
}
