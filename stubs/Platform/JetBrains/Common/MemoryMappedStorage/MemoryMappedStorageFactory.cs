// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): opens a streaming file that its writer
// (StreamingStorageWriter) may still be appending to. The file is a magic number, then chunks:
// a section's type (32 bits), the chunk's length (32 bits) and that many bytes of the section's
// data; a section's data is its chunks' bytes in order. Each section's header holds its type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using JetBrains.Lifetimes;

namespace JetBrains.Common.MemoryMappedStorage
{
  public static class MemoryMappedStorageFactory
  {
    internal const int Magic = 0x534D424A;

    /// <summary>Opens the file for reading while the lifetime lasts; sections and data that the writer adds later show up as they come.</summary>
    public static IMemoryMappedStorage OpenRead(Lifetime lifetime, string path)
    {
      var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
      lifetime.AddDispose(stream);
      return new Storage(stream);
    }

    private sealed class Storage : IMemoryMappedStorage
    {
      private readonly FileStream myStream;
      private readonly List<Section> mySections = new List<Section>();
      private long myScanned;

      public Storage(FileStream stream) => myStream = stream;

      /// <summary>Reads the chunks that the writer finished since the last look.</summary>
      internal void Refresh()
      {
        lock (mySections)
        {
          var header = new byte[8];
          if (myScanned == 0)
          {
            if (myStream.Length < 4) return;
            RandomAccess.Read(myStream.SafeFileHandle, header.AsSpan(0, 4), 0);
            if (BitConverter.ToInt32(header, 0) != Magic) throw new InvalidDataException("Not a streaming storage file");
            myScanned = 4;
          }
          while (myStream.Length - myScanned >= 8)
          {
            RandomAccess.Read(myStream.SafeFileHandle, header, myScanned);
            var type = BitConverter.ToInt32(header, 0);
            var length = BitConverter.ToInt32(header, 4);
            if (myStream.Length - myScanned - 8 < length) return;
            var section = mySections.Find(s => s.Type == type);
            if (section == null) mySections.Add(section = new Section(this, type));
            section.Add(myScanned + 8, length);
            myScanned += 8 + length;
          }
        }
      }

      internal void Read(Section section, long position, Span<byte> target)
      {
        lock (mySections)
          foreach (var (fileOffset, sectionOffset, length) in section.Chunks)
          {
            if (target.IsEmpty) return;
            if (position >= sectionOffset + length) continue;
            var skip = position - sectionOffset;
            var count = (int)Math.Min(length - skip, target.Length);
            RandomAccess.Read(myStream.SafeFileHandle, target.Slice(0, count), fileOffset + skip);
            target = target.Slice(count);
            position += count;
          }
      }

      public ISectionsEnumerator LoadSections(Lifetime lifetime)
      {
        Refresh();
        lock (mySections) return new Enumerator(mySections.ToArray());
      }
    }

    private sealed class Section : IMemoryMappedSection, ISectionEntry, IReadonlyMemoryMappedSectionData
    {
      private readonly Storage myStorage;
      private long mySize;
      internal readonly List<(long FileOffset, long SectionOffset, int Length)> Chunks = new List<(long, long, int)>();

      public Section(Storage storage, int type)
      {
        myStorage = storage;
        Type = type;
      }

      public int Type { get; }

      public long Size
      {
        get
        {
          myStorage.Refresh();
          return mySize;
        }
      }

      internal void Add(long fileOffset, int length)
      {
        Chunks.Add((fileOffset, mySize, length));
        mySize += length;
      }

      public IMemoryMappedSection CreateSection(Lifetime lifetime) => this;
      public IReadonlyMemoryMappedSectionData LoadSectionData(Lifetime lifetime) => this;
      public ISectionsEnumerator LoadSections(Lifetime lifetime) => new Enumerator(Array.Empty<Section>());
      public IMemoryMappedHeader CreateHeader(Lifetime lifetime, int size) => LoadHeader(lifetime);

      public IMemoryMappedHeader LoadHeader(Lifetime lifetime)
      {
        var header = new Memory(lifetime, sizeof(int));
        Marshal.WriteInt32(header.DataPtr, Type);
        return header;
      }

      public IReadonlyMemoryMappedView MapView(Lifetime lifetime, long position, long size)
      {
        var view = new Memory(lifetime, size) { Position = position };
        unsafe
        {
          myStorage.Read(this, position, new Span<byte>((void*)view.DataPtr, (int)size));
        }
        return view;
      }
    }

    /// <summary>A block of memory that lives as long as its lifetime.</summary>
    private sealed class Memory : IMemoryMappedHeader, IReadonlyMemoryMappedView
    {
      public Memory(Lifetime lifetime, long size)
      {
        Size = size;
        DataPtr = Marshal.AllocHGlobal((IntPtr)Math.Max(size, 1));
        lifetime.OnTermination(() => Marshal.FreeHGlobal(DataPtr));
      }

      public IntPtr DataPtr { get; }
      public IntPtr MappedPointer => DataPtr;
      public long Position { get; set; }
      public long Size { get; }
    }

    private sealed class Enumerator : ISectionsEnumerator
    {
      private readonly Section[] mySections;
      private int myIndex = -1;

      public Enumerator(Section[] sections) => mySections = sections;

      public bool MoveNext() => ++myIndex < mySections.Length;
      public ISectionEntry Current => mySections[myIndex];
    }
  }
}
