// Stand-in for the profiler's event-log format (not here), the parsed diagnostic-source events (SQL, ASP.NET Core): DpaSqlCommandExecutedId31, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Diagnostics_DiagnosticSource_Parsed.V16
{
  public struct DpaSqlCommandExecutedId31
  {
    public string CommandId;
    public string Duration;
  }
}
