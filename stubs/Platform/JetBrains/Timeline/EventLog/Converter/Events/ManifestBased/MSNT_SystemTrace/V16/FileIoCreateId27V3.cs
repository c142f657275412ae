// Stand-in for the profiler's event-log format (not here), the Windows kernel's events: FileIoCreateId27V3, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16
{
  public struct FileIoCreateId27V3
  {
    public ulong IrpPtr;
    public ulong FileObject;
    public string OpenPath;
  }
}
