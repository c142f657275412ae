// Stand-in for the profiler's event-log format (not here), the parsed diagnostic-source events (SQL, ASP.NET Core): SqlClientSqlCommandErrorId18V1, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Diagnostics_DiagnosticSource_Parsed.V16
{
  public struct SqlClientSqlCommandErrorId18V1
  {
    public string OperationId;
  }
}
