using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider;

namespace DPA.Core.DataCollector.Dal
{
  /// <summary>The collector's session started in the profiled process.</summary>
  public sealed record SessionStarted(int ProcessId);

  /// <summary>A message the collector logged for the session.</summary>
  public sealed record LogReport(LogSeverity Severity, string Message);
}
