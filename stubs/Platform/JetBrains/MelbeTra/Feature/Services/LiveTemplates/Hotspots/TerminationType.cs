// Stand-in for the vendor platform's TerminationType: how a hotspot session ended.

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public enum TerminationType
  {
    Finished,
    Cancelled,
    Terminated
  }
}
