// Stand-in for the profiler host's IHostProfileSubscription: the profiled processes connected to the
// host, each while its connection lasts.
using JetBrains.DataFlow;

namespace JetBrains.Profiler.Profile
{
  public interface IHostProfileSubscription
  {
    IReadonlyCollectionEvents<ICoreHostProfile> Connections { get; }
  }
}
