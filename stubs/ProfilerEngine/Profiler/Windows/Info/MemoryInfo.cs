// Stand-in for the profiling engine's MemoryInfo: the settings of a memory profiling session.
using JetBrains.Profiler.Configuration.Info;

namespace JetBrains.Profiler.Windows.Info
{
  public class MemoryInfo : IInfo
  {
    public Collect CollectAllocations { get; set; }
    public bool CollectFinalizers { get; set; }
  }
}
