// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): IReadonlyMemoryMappedSectionData.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.MemoryMappedStorage
{
  /// <summary>The data of a section, mapped a view at a time.</summary>
  public interface IReadonlyMemoryMappedSectionData
  {
    long Size { get; }
    IReadonlyMemoryMappedView MapView(Lifetime lifetime, long position, long size);
  }
}
