// Stand-in for the profiler's event-log format (not here): the session-data provider's values that
// the analysis reads, the severity of a collector's log report.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased
{
  public static class ProfilerSessionDataProvider
  {
    public enum LogSeverity : byte
    {
      Info,
      Warning,
      Error
    }
  }
}
