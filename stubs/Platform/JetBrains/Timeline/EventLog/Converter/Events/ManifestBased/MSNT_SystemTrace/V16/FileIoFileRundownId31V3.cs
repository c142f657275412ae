// Stand-in for the profiler's event-log format (not here), the Windows kernel's events: FileIoFileRundownId31V3, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16
{
  public struct FileIoFileRundownId31V3
  {
    public ulong FileObject;
    public string FileName;
  }
}
