using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations
{
  public static class InfoEx
  {
    /// <summary>
    /// The profiler that runs a configuration of this kind: the memory profiler for memory
    /// configurations, the performance profiler for the others.
    /// </summary>
    public static ProfileType GetProfileType(this IInfo info) => info is MemoryInfo ? ProfileType.Memory : ProfileType.Performance;
  }
}
