// Stand-in for the profiler's event-log format (not here), the collector's session events: LostEventsBeginId8, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider
{
  public struct LostEventsBeginId8
  {
    public ulong Number;
    public string SessionName;
    public ulong Tick;
  }
}
