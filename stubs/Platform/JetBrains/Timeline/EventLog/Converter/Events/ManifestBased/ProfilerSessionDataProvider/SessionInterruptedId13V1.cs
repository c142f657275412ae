// Stand-in for the profiler's event-log format (not here), the collector's session events: SessionInterruptedId13V1, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider
{
  public struct SessionInterruptedId13V1
  {
    public string SessionName;
    public uint ProcessId;
    public string ProcessName;
    public uint InterruptReason;
  }
}
