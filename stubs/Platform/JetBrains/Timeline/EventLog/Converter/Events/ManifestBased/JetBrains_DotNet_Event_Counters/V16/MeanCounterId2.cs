// Stand-in for the profiler's event-log format (not here), the event counters: MeanCounterId2, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.JetBrains_DotNet_Event_Counters.V16
{
  public struct MeanCounterId2
  {
    public string ProviderName;
    public string Name;
    public string DisplayName;
    public string DisplayUnits;
    public double Mean;
    public double IntervalSec;
  }
}
