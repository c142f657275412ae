// Stand-in for the profiling engine's ISnapshotStateStorageProvider: the storage of a snapshot's saved
// view state (the timeline's call-tree component only keeps it).
namespace JetBrains.DotTrace.Features.SavedState
{
  public interface ISnapshotStateStorageProvider
  {
  }
}
