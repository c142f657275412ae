// Stand-in for the profiler's event-log format (not here), the Windows kernel's events: ProcessStartId60, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16
{
  public struct ProcessStartId60
  {
    public ulong ProcessId;
    public ulong ParentId;
    public string ImageFileName;
  }
}
