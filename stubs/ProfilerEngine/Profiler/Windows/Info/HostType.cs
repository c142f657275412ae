// Stand-in for the profiling engine's HostType: where the profiled application runs.
namespace JetBrains.Profiler.Windows.Info
{
  public enum HostType
  {
    Local,
    Remote
  }
}
