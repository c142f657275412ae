// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): IMemoryMappedHeader.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.MemoryMappedStorage
{
  /// <summary>The header of a section: a small block of mapped memory.</summary>
  public interface IMemoryMappedHeader
  {
    IntPtr DataPtr { get; }
  }
}
