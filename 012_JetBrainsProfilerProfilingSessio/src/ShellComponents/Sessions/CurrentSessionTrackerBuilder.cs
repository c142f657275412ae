/*
 * Shell component that receives the session services once and builds a CurrentSessionTracker for a
 * session folder on request. Every tracker it builds gets the same error handler, recent-snapshot
 * storage, info reader and settings provider instances.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.ShellComponents.Sessions
{
  [ShellComponent]
  public class CurrentSessionTrackerBuilder
  {
    private readonly IThreading myThreading;
    private readonly ISessionErrorsHandler mySessionErrorsHandler;
    private readonly IRecentSnapshotsStorage mySnapshotsCollection;
    private readonly IRecentSnapshotInfoReader myRecentSnapshotInfoReader;
    private readonly ISnapshotsSettingsProvider mySettingsProvider;

    public CurrentSessionTrackerBuilder([NotNull] IThreading threading,
      [NotNull] ISessionErrorsHandler sessionErrorsHandler,
      [NotNull] IRecentSnapshotsStorage snapshotsCollection,
      [NotNull] IRecentSnapshotInfoReader recentSnapshotInfoReader,
      [NotNull] ISnapshotsSettingsProvider settingsProvider)
    {
      // Each dependency is null-checked here, so a missing service fails when the component is
      // constructed rather than when a tracker is built.
      myThreading = threading ?? throw new ArgumentNullException(nameof(threading));
      mySessionErrorsHandler = sessionErrorsHandler ?? throw new ArgumentNullException(nameof(sessionErrorsHandler));
      mySnapshotsCollection = snapshotsCollection ?? throw new ArgumentNullException(nameof(snapshotsCollection));
      myRecentSnapshotInfoReader = recentSnapshotInfoReader ?? throw new ArgumentNullException(nameof(recentSnapshotInfoReader));
      mySettingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
    }

    /// <summary>
    /// Creates a new tracker on each call; two calls for the same folder yield two separate
    /// trackers that share these services. The folder itself is not checked here.
    /// </summary>
    public CurrentSessionTracker Build([NotNull] FileSystemPath sessionFolder)
    {
      return new CurrentSessionTracker(sessionFolder, mySessionErrorsHandler, mySnapshotsCollection, myRecentSnapshotInfoReader, mySettingsProvider);
    }
  }
}
