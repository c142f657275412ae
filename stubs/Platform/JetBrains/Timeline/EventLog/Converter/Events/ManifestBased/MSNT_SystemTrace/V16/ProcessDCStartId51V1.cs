// Stand-in for the profiler's event-log format (not here), the Windows kernel's events: ProcessDCStartId51V1, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16
{
  public struct ProcessDCStartId51V1
  {
    public uint ProcessId;
    public uint ParentId;
    public int ExitStatus;
    public string ImageFileName;
  }
}
