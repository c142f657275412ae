// Stand-in for the profiler's event-log format (not here), the Windows kernel's events: ProcessDCStartId54V4, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16
{
  public struct ProcessDCStartId54V4
  {
    public uint ProcessId;
    public uint ParentId;
    public int ExitStatus;
    public string ImageFileName;
    public string CommandLine;
  }
}
