// Stand-in for the profiler's event-log format (not here), the collector's session events: ProviderInUseId10, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider
{
  public struct ProviderInUseId10
  {
    public string ProviderName;
    public uint ProcessId;
    public string SessionName;
    public string ProcessName;
  }
}
