// Stand-in for the profiling engine's TempFolderProvider: the folder for the temporary files of
// opened snapshots, inside the snapshots folder.
using JetBrains.Util;

namespace JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings
{
  public class TempFolderProvider
  {
    public TempFolderProvider(IDotTraceSnapshotsSettingsProvider snapshotsSettingsProvider)
    {
      TempFolder = snapshotsSettingsProvider.SnapshotsFolder.Combine("Temp");
    }

    public FileSystemPath TempFolder { get; }
  }
}
