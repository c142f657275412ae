// Stand-in for the profiler's snapshot files. The stand-in engine's format is its own: the magic
// number (4 bytes), the count of sections (4 bytes), then each section's type (2 bytes), length
// (4 bytes) and bytes, all little-endian.
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Common.Util;
using JetBrains.Profiler.Snapshot.Storage;

namespace JetBrains.Profiler.Snapshot
{
  public static class SnapshotUtil
  {
    /// <summary>The magic number of a coverage snapshot.</summary>
    public const uint CoverageMagic = 1447253060u;

    public static ISnapshotStorage Open(FilePathWithHandle file, FileShare share, StreamType type) =>
      type == StreamType.Reader ? Read(file.Path.FullPath, share) : new Storage(file.Path.FullPath, CoverageMagic, new List<SnapshotStorageSection>(), true);

    private static ISnapshotStorage Read(string path, FileShare share)
    {
      using var reader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, share));
      var magic = reader.ReadUInt32();
      var count = reader.ReadInt32();
      var sections = new List<SnapshotStorageSection>();
      for (var i = 0; i < count; i++)
      {
        var sectionType = reader.ReadUInt16();
        var data = reader.ReadBytes(reader.ReadInt32());
        sections.Add(new SnapshotStorageSection(sectionType, data));
      }
      return new Storage(path, magic, sections, false);
    }

    private sealed class Storage : ISnapshotStorage
    {
      private readonly string myPath;
      private readonly List<SnapshotStorageSection> mySections;
      private readonly bool myWritable;

      public Storage(string path, uint magic, List<SnapshotStorageSection> sections, bool writable)
      {
        myPath = path;
        Magic = magic;
        mySections = sections;
        myWritable = writable;
      }

      public uint Magic { get; }
      public IReadOnlyList<SnapshotStorageSection> Sections => mySections;

      public void AddSection(SnapshotStorageSection section)
      {
        if (!myWritable) throw new InvalidOperationException("The snapshot is open for reading");
        mySections.Add(section);
      }

      public void Dispose()
      {
        if (!myWritable) return;
        using var writer = new BinaryWriter(File.Create(myPath));
        writer.Write(Magic);
        writer.Write(mySections.Count);
        foreach (var section in mySections)
        {
          writer.Write(section.Type);
          writer.Write(section.Data.Length);
          writer.Write(section.Data);
        }
      }
    }
  }
}
