// Stand-in for the profiler host's ICoreHostProfile: the connection of one profiled process, which
// tells when a snapshot's download starts, progresses and finishes.
using JetBrains.Collections.Viewable;
using JetBrains.Profiler.Host;

namespace JetBrains.Profiler.Profile
{
  public interface ICoreHostProfile
  {
    ProcessInfo ProfileeProcessInfo { get; }
    ISource<HostProfileOperationArgs> Operation { get; }
  }
}
