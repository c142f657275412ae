// Stand-in for the profiler's event-log format (not here), the Windows kernel's events: FileIoCleanupId22V2PTR32, as the collector writes it.
using System.Runtime.InteropServices;

namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct FileIoCleanupId22V2PTR32
  {
    /// <summary>The 64-bit shape of a record that a 32-bit process wrote.</summary>
    public static FileIoCleanupId22V2 ToPTR64(FileIoCleanupId22V2PTR32 value) => new FileIoCleanupId22V2();
  }
}
