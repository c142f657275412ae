// Stand-in for the profiling engine's SnapshotState: the settings key of the view state that is
// saved with a snapshot.
namespace JetBrains.DotTrace.Features.Settings
{
  public class SnapshotState
  {
  }
}
