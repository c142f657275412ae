// Stand-in for the vendor platform's SnapshotFolderProvider: the folder where self-profiling
// snapshots are saved.
using System.IO;
using JetBrains.Util;
using JetBrains.Application.Parts;

namespace JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool
{
  [ShellComponent]
  public class SnapshotFolderProvider : ISnapshotFolderProvider
  {
    public virtual FileSystemPath GetSnapshotsFolder() => FileSystemPath.Parse(Path.GetTempPath()).Combine("Snapshots");
  }
}
