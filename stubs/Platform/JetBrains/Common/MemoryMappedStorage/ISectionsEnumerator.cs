// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): ISectionsEnumerator.
namespace JetBrains.Common.MemoryMappedStorage
{
  /// <summary>Walks the sections nested in a section.</summary>
  public interface ISectionsEnumerator
  {
    bool MoveNext();
    ISectionEntry Current { get; }
  }
}
