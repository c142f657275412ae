// Stand-in for the profiler's event-log format (not here), the metrics: CounterRateValuePublishedId1, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.System_Diagnostics_Metrics.V16
{
  public struct CounterRateValuePublishedId1
  {
    public string sessionId;
    public string meterName;
    public string instrumentName;
    public string unit;
    public string tags;
    public string rate;
  }
}
