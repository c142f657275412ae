// Stand-in for the profiler's event-log format (not here), the collector's session events: LogReportId14V1, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider
{
  public struct LogReportId14V1
  {
    public LogSeverity Severity;
    public string Message;
    public uint ErrorCode;
  }
}
