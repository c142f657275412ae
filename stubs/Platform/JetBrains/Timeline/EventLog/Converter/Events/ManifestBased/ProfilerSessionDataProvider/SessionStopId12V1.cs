// Stand-in for the profiler's event-log format (not here), the collector's session events: SessionStopId12V1, as the collector writes it.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct SessionStopId12V1
  {
  }
}
