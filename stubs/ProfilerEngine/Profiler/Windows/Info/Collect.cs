// Stand-in for the profiling engine's Collect: how much of the allocations a memory session
// collects.
namespace JetBrains.Profiler.Windows.Info
{
  public enum Collect
  {
    Nothing,
    Bytes,
    Full
  }
}
