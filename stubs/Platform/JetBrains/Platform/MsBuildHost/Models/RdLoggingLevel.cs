// Stand-in for the vendor platform's RdLoggingLevel of its MSBuild worker: how much the worker logs.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public enum RdLoggingLevel
  {
    Off,
    Fatal,
    Error,
    Warn,
    Info,
    Verbose,
    Trace
  }
}
