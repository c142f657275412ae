// Stand-in for the profiler's event-log format (not here), the parsed diagnostic-source events (SQL, ASP.NET Core): AspNetCoreAfterViewComponentId37, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Diagnostics_DiagnosticSource_Parsed.V16
{
  public struct AspNetCoreAfterViewComponentId37
  {
    public string TraceIdentifier;
    public string ModuleVersionId;
    public string MetadataToken;
  }
}
