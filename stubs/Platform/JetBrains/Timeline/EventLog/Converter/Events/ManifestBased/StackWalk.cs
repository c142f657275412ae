// Stand-in for the profiler's event-log format (not here): the stack walk that follows an event,
// as the collector writes it.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct StackWalk
  {
    /// <summary>The tick of the event whose stack this is.</summary>
    public ulong TargetTimeStamp;
    /// <summary>The stack's node in the collector's call tree; uint.MaxValue when there is none.</summary>
    public uint CallTreePtr;
  }
}
