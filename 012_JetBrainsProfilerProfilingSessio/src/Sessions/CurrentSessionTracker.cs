/*
 * Holds, for one profiling session folder, the collaborators that tracking the session needs: an
 * errors handler, the store of recent snapshots, a reader of recent snapshot info and the
 * snapshots settings provider. All five are fixed at construction and stay in read-only fields for
 * the object's lifetime.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.Sessions
{
  /// <summary>
  /// Tracks the current profiling session in its folder, with the shell's errors handler, recent
  /// snapshots' store, snapshot reader and snapshots settings.
  /// </summary>
  public class CurrentSessionTracker
  {
    private readonly FileSystemPath mySessionFolder;
    private readonly ISessionErrorsHandler mySessionErrorsHandler;
    private readonly IRecentSnapshotsStorage mySnapshotsCollection;
    private readonly IRecentSnapshotInfoReader myRecentSnapshotInfoReader;
    private readonly ISnapshotsSettingsProvider mySettingsProvider;

    public CurrentSessionTracker([NotNull] FileSystemPath sessionFolder,
      [NotNull] ISessionErrorsHandler sessionErrorsHandler,
      [NotNull] IRecentSnapshotsStorage snapshotsCollection,
      [NotNull] IRecentSnapshotInfoReader recentSnapshotInfoReader,
      [NotNull] ISnapshotsSettingsProvider settingsProvider)
    {
      // Arguments are checked in parameter order, so when several are null the
      // ArgumentNullException names the first of them.
      mySessionFolder = sessionFolder ?? throw new ArgumentNullException(nameof(sessionFolder));
      mySessionErrorsHandler = sessionErrorsHandler ?? throw new ArgumentNullException(nameof(sessionErrorsHandler));
      mySnapshotsCollection = snapshotsCollection ?? throw new ArgumentNullException(nameof(snapshotsCollection));
      myRecentSnapshotInfoReader = recentSnapshotInfoReader ?? throw new ArgumentNullException(nameof(recentSnapshotInfoReader));
      mySettingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
    }
  }
}
