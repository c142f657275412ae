// Stand-in for the profiler's event-log format (not here), the .NET runtime's rundown events: CLRMethodRundownMethodDCStartVerboseId3, as the collector writes it.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntimeRundown.V16
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct CLRMethodRundownMethodDCStartVerboseId3
  {
    public ulong MethodID;
    public ulong ModuleID;
  }
}
