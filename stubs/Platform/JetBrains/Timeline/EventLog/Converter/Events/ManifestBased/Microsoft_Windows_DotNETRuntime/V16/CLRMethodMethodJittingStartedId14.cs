// Stand-in for the profiler's event-log format (not here), the .NET runtime's events: CLRMethodMethodJittingStartedId14, as the collector writes it.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntime.V16
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct CLRMethodMethodJittingStartedId14
  {
  }
}
