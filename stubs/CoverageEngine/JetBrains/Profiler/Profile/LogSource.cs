// Stand-in for the profiler's source of a log file.
namespace JetBrains.Profiler.Profile
{
  public enum LogSource
  {
    Host,
    Core
  }
}
