using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.RecentSnapshots
{
  /// <summary>Where the profilers keep their snapshots now, and the folders they kept them in before.</summary>
  public interface ISnapshotsSettingsProvider
  {
    IProperty<FileSystemPath> CurrentSnapshotsStore { get; }
    IProperty<IEnumerable<FileSystemPath>> OldStorePaths { get; }
  }
}
