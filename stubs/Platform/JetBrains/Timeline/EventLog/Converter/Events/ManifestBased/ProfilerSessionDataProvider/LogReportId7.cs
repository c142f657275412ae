// Stand-in for the profiler's event-log format (not here), the collector's session events: LogReportId7, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider
{
  public struct LogReportId7
  {
    public LogSeverity Severity;
    public string Message;
  }
}
