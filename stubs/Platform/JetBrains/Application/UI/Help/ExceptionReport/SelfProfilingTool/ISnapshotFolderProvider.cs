// Stand-in for the vendor platform's ISnapshotFolderProvider: the folder where self-profiling
// snapshots are saved.
using JetBrains.Util;

namespace JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool
{
  public interface ISnapshotFolderProvider
  {
    FileSystemPath GetSnapshotsFolder();
  }
}
