// Stand-in for the profiler's event-log format (not here), the .NET runtime's events: ExceptionStartId9V1, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntime.V16
{
  public struct ExceptionStartId9V1
  {
    public string ExceptionType;
    public string ExceptionMessage;
  }
}
