// Stand-in for the profiling engine's HostOptions: the options of the host of a session on this
// machine.
using JetBrains.Profiler.Configuration.Options;

namespace JetBrains.Profiler.Windows.Options
{
  public class HostOptions : IHostOptions
  {
  }
}
