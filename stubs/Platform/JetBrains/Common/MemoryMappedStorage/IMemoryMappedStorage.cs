// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): IMemoryMappedStorage.
using JetBrains.Lifetimes;

namespace JetBrains.Common.MemoryMappedStorage
{
  /// <summary>A streaming file of sections, each of them a stream of its writer's records.</summary>
  public interface IMemoryMappedStorage
  {
    ISectionsEnumerator LoadSections(Lifetime lifetime);
  }
}
