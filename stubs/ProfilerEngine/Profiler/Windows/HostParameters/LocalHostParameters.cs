// Stand-in for the profiling engine's LocalHostParameters: a session profiled on this machine.
using JetBrains.Profiler.Configuration.HostParameters;

namespace JetBrains.Profiler.Windows.HostParameters
{
  public class LocalHostParameters : IHostParameters
  {
  }
}
