// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): IReadonlyMemoryMappedSection.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.MemoryMappedStorage
{
  public interface IReadonlyMemoryMappedSection
  {
    IMemoryMappedHeader LoadHeader(Lifetime lifetime);
    IReadonlyMemoryMappedSectionData LoadSectionData(Lifetime lifetime);
    ISectionsEnumerator LoadSections(Lifetime lifetime);
  }
}
