// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file): a
// section, with its header, its data and the sections nested in it. The storage format itself is
// the profiling engine's and is not here; these are the members the analysis reads through.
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

  /// <summary>A section that its owner writes: it can create its header.</summary>
  public interface IMemoryMappedSection : IReadonlyMemoryMappedSection
  {
    IMemoryMappedHeader CreateHeader(Lifetime lifetime, int size);
  }

  /// <summary>The header of a section: a small block of mapped memory.</summary>
  public interface IMemoryMappedHeader
  {
    IntPtr DataPtr { get; }
  }

  /// <summary>Walks the sections nested in a section.</summary>
  public interface ISectionsEnumerator
  {
    bool MoveNext();
    ISectionEntry Current { get; }
  }

  /// <summary>A nested section: its type and the section itself.</summary>
  public interface ISectionEntry
  {
    int Type { get; }
    IMemoryMappedSection CreateSection(Lifetime lifetime);
  }

  /// <summary>The data of a section, mapped a view at a time.</summary>
  public interface IReadonlyMemoryMappedSectionData
  {
    long Size { get; }
    IReadonlyMemoryMappedView MapView(Lifetime lifetime, long position, long size);
  }

  /// <summary>A mapped stretch of a section's data, valid while its lifetime lasts.</summary>
  public interface IReadonlyMemoryMappedView
  {
    IntPtr MappedPointer { get; }
    long Position { get; }
    long Size { get; }
  }
}
