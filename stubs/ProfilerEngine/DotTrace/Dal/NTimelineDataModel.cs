// Stand-in for the profiling engine's NTimelineDataModel: the data model of a timeline snapshot.
// Only the name of its memory-allocation event is used here.
namespace JetBrains.DotTrace.Dal
{
  public sealed class NTimelineDataModel
  {
    public const string MemoryAllocations = nameof(MemoryAllocations);
  }
}
