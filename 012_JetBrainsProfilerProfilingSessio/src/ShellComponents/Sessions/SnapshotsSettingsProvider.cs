using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.ShellComponents.Sessions
{
  /// <summary>
  /// The profilers' snapshots store: the default one that sessions move their snapshots to
  /// (Documents\Snapshots, as <c>SessionsUtil.MoveSnapshotToStore</c> has it); no older stores.
  /// </summary>
  [ShellComponent]
  public class SnapshotsSettingsProvider : ISnapshotsSettingsProvider
  {
    public IProperty<FileSystemPath> CurrentSnapshotsStore { get; } =
      new Property<FileSystemPath>(nameof(CurrentSnapshotsStore), FileSystemPathEx.Combine(Environment.SpecialFolder.Personal, (RelativePath)"Snapshots"));

    public IProperty<IEnumerable<FileSystemPath>> OldStorePaths { get; } =
      new Property<IEnumerable<FileSystemPath>>(nameof(OldStorePaths), Enumerable.Empty<FileSystemPath>());
  }
}
