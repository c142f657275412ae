using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.DataFlow;
using JetBrains.Profiler.Configuration;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.RecentSnapshots
{
  /// <summary>
  /// A recent snapshot as its entry in the recent snapshots' storage holds it. A snapshot is its
  /// index file and the files beside it whose names start with the index file's name.
  /// </summary>
  public class RecentSnapshot : IRecentSnapshot
  {
    private readonly Func<IEnumerable<string>> myReadModules;

    public RecentSnapshot([NotNull] Func<IEnumerable<string>> readModules)
    {
      myReadModules = readModules ?? throw new ArgumentNullException(nameof(readModules));
    }

    public string Id { get; set; }
    public IProperty<string> Name { get; set; }
    public IProperty<FileSystemPath> IndexFilePath { get; set; }
    public IProperty<bool> IsFavorite { get; set; }
    public IProperty<DateTime> LastAccessDate { get; set; }
    public IProperty<bool> ShowInList { get; set; }
    public IProperty<bool> ShouldBeRemoved { get; set; }
    public IProperty<bool> IsTemporary { get; set; }
    public IProperty<bool> IsIndexFileExists { get; set; }
    public IProperty<bool> IsIndexFileInUse { get; set; }
    public IProperty<long> Size { get; set; }
    public DateTime StartTimeUtc { get; set; }
    public DateTime EndTimeUtc { get; set; }
    public string ProcessName { get; set; }
    public string CommandLine { get; set; }
    public ProfileConfiguration Configuration { get; set; }

    public IEnumerable<FileSystemPath> EnumerateModules() => myReadModules().Select(FileSystemPath.Parse);

    /// <summary>The files of the snapshot: the index file and those beside it named after it.</summary>
    private static IEnumerable<FileSystemPath> GetSnapshotFiles(FileSystemPath indexFilePath) =>
      indexFilePath.Directory.ExistsDirectory ? indexFilePath.Directory.GetChildFiles(indexFilePath.Name + "*") : Enumerable.Empty<FileSystemPath>();

    public static long CalculateSize(FileSystemPath indexFilePath) =>
      indexFilePath.IsNullOrEmpty() ? 0L : GetSnapshotFiles(indexFilePath).Aggregate(0L, (size, file) => size + file.GetFileLength());

    public static bool IndexFileExists(FileSystemPath indexFilePath) => !indexFilePath.IsNullOrEmpty() && indexFilePath.ExistsFile;

    /// <summary>Whether another writer holds one of the snapshot's files open.</summary>
    public static bool IndexFileInUse(FileSystemPath indexFilePath) => GetSnapshotFiles(indexFilePath).Any(IsLockedForWrite);

    private static bool IsLockedForWrite(FileSystemPath file)
    {
      try
      {
        using (File.Open(file.FullPath, FileMode.Open, FileAccess.Read, FileShare.Read)) return false;
      }
      catch (IOException)
      {
        return true;
      }
    }
  }
}
