// Stand-in for the profiler's event-log format (not here), the .NET runtime's events: ContentionStartId17V2PTR32, as the collector writes it.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntime.V16
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct ContentionStartId17V2PTR32
  {
    /// <summary>The 64-bit shape of a record that a 32-bit process wrote.</summary>
    public static ContentionStartId17V2 ToPTR64(ContentionStartId17V2PTR32 value) => new ContentionStartId17V2();
  }
}
