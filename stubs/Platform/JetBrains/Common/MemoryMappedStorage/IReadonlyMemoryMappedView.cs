// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): IReadonlyMemoryMappedView.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.MemoryMappedStorage
{
  /// <summary>A mapped stretch of a section's data, valid while its lifetime lasts.</summary>
  public interface IReadonlyMemoryMappedView
  {
    IntPtr MappedPointer { get; }
    long Position { get; }
    long Size { get; }
  }
}
