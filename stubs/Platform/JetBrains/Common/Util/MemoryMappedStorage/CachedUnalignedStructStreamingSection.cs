// Stand-in for the vendor platform's memory-mapped storage: a streaming section of fixed-size
// records (the collector's call tree, whose format is the profiling engine's and is not here).
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.MemoryMappedStorage
{
  public class CachedUnalignedStructStreamingSection<T> where T : unmanaged
  {
    public CachedUnalignedStructStreamingSection(Lifetime lifetime, IReadonlyMemoryMappedSection section)
    {
    }
  }
}
