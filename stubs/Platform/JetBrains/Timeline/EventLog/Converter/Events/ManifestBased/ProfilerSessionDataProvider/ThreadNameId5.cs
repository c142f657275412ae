// Stand-in for the profiler's event-log format (not here), the collector's session events: ThreadNameId5, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider
{
  public struct ThreadNameId5
  {
    public string Name;
  }
}
