// Stand-in for the profiler's event-log format (not here), the Windows kernel's events: DiskIoReadId1, as the collector writes it.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct DiskIoReadId1
  {
  }
}
