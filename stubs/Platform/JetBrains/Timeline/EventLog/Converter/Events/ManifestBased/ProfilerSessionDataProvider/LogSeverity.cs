// Stand-in for the profiler's event-log format (not here), the collector's session events: the
// severity of a collector's log report.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider
{
  public enum LogSeverity : byte
  {
    Info,
    Warning,
    Error
  }
}
