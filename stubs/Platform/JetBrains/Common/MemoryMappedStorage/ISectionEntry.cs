// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): ISectionEntry.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.MemoryMappedStorage
{
  /// <summary>A nested section: its type and the section itself.</summary>
  public interface ISectionEntry
  {
    int Type { get; }
    IMemoryMappedSection CreateSection(Lifetime lifetime);
  }
}
