// Stand-in for the profiler's event-log format (not here), the debugger's events: DebuggerContinueId2, as the collector writes it.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.JetBrains_DebuggerWorker_Events.V16
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct DebuggerContinueId2
  {
  }
}
