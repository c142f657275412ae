// Stand-in for the profiler's event-log format (not here), the Windows kernel's events: FileIoFileCreateId19V1, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16
{
  public struct FileIoFileCreateId19V1
  {
    public ulong FileObject;
    public string FileName;
  }
}
