// Stand-in for the profiler's severity of an alert.
namespace JetBrains.Profiler.Profile
{
  public enum AlertSeverity
  {
    Info,
    Warn,
    Error
  }
}
