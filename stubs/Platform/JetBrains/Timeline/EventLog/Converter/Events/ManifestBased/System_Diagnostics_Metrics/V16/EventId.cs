// Stand-in for the profiler's event-log format (not here), the metrics: the ids of its events. Names that carry a number stand for the event of that id
// (two versions of the converter name some ids differently).
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.System_Diagnostics_Metrics.V16
{
  public enum EventId : byte
  {
    StackWalk = 0,
    CounterRateValuePublished = 1,
    GaugeValuePublished = 2,
    HistogramValuePublished = 3,
    UpDownCounterRateValuePublished = 4,
  }
}
