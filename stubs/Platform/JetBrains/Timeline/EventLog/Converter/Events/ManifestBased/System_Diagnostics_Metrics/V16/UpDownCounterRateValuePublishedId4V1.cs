// Stand-in for the profiler's event-log format (not here), the metrics: UpDownCounterRateValuePublishedId4V1, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.System_Diagnostics_Metrics.V16
{
  public struct UpDownCounterRateValuePublishedId4V1
  {
    public string sessionId;
    public string meterName;
    public string instrumentName;
    public string unit;
    public string tags;
    public string value;
  }
}
