// Stand-in for a snapshot storage: the file of a snapshot, a magic number that tells its kind and
// its sections. A storage opened for writing takes sections and writes them when disposed.
using System;
using System.Collections.Generic;

namespace JetBrains.Profiler.Snapshot.Storage
{
  public interface ISnapshotStorage : IDisposable
  {
    uint Magic { get; }
    IReadOnlyList<SnapshotStorageSection> Sections { get; }
    void AddSection(SnapshotStorageSection section);
  }
}
