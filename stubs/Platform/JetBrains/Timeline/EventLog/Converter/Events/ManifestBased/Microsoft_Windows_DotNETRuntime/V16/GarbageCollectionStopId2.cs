// Stand-in for the profiler's event-log format (not here), the .NET runtime's events: GarbageCollectionStopId2, as the collector writes it.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntime.V16
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct GarbageCollectionStopId2
  {
    public uint Count;
    public uint Depth;
  }
}
