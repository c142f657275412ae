// Stand-in for the profiling engine's reader of a snapshot's index file for the list of recent
// snapshots. The engine's snapshot format is not here: a snapshot is its index file, its session
// spans the file's creation and last write, and its process is named after the file.
using System.IO;
using JetBrains.Application;
using JetBrains.Util;

namespace JetBrains.Common.Util.Snapshot.Recent
{
  [ShellComponent]
  public sealed class RecentSnapshotInfoReader : IRecentSnapshotInfoReader
  {
    public RecentSnapshotInfo Read(FileSystemPath indexFilePath) => new RecentSnapshotInfo
    {
      StartTimeUtc = File.GetCreationTimeUtc(indexFilePath.FullPath),
      EndTimeUtc = File.GetLastWriteTimeUtc(indexFilePath.FullPath),
      ProcessName = indexFilePath.NameWithoutExtension,
      CommandLine = "",
      ConfigurationXml = ""
    };
  }
}
