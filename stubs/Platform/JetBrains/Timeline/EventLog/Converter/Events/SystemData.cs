// Stand-in for the profiler's event-log format (not here): the header of each event, as the
// collector writes it before the event's body.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct SystemData
  {
    /// <summary>The event's id in its provider's section.</summary>
    public ushort EventId;
    public uint ThreadId;
    /// <summary>When the event happened, in the machine's monotonic clock's ticks.</summary>
    public ulong Tick;
  }
}
