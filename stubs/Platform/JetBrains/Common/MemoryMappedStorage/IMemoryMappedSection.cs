// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): IMemoryMappedSection.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.MemoryMappedStorage
{
  /// <summary>A section that its owner writes: it can create its header.</summary>
  public interface IMemoryMappedSection : IReadonlyMemoryMappedSection
  {
    IMemoryMappedHeader CreateHeader(Lifetime lifetime, int size);
  }
}
