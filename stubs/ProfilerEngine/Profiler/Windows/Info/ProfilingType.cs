// Stand-in for the profiling engine's ProfilingType: the kind of data a performance session
// collects.
namespace JetBrains.Profiler.Windows.Info
{
  public enum ProfilingType
  {
    Performance,
    Timeline
  }
}
