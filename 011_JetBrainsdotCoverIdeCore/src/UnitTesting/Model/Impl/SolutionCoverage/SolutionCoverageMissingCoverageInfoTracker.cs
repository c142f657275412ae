/*
 * Tracks, per test session, the ids of tests whose last covered run produced no snapshot, and
 * mirrors that into an observable collection of sessions plus a change signal. CoverHostController
 * reports each finished run; the update is queued through the shell locks, while
 * TestCoverageInfoIsMissing only takes the dictionary lock.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.dotCover.Core.UnitTesting;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Impl.SolutionCoverage
{
  /// <summary>
  /// Follows, for each session, the tests whose last covered run gave no coverage snapshot: a
  /// session is among those with missing coverage while one of its tests is.
  /// </summary>
  [SolutionComponent]
  public class SolutionCoverageMissingCoverageInfoTracker : ISolutionCoverageMissingCoverageInfoTracker
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myShellLocks;
    /// <summary>
    /// Locking this dictionary guards both the map and its sets; the session collection is changed
    /// only in the queued update, outside the lock.
    /// </summary>
    private readonly Dictionary<IUnitTestSession, HashSet<DotCoverTestId>> myMissing = new Dictionary<IUnitTestSession, HashSet<DotCoverTestId>>();
    private readonly SimpleSignal myCoverageInfoChanged = new SimpleSignal("SolutionCoverageMissingCoverageInfoTracker.CoverageInfoChanged");

    public SolutionCoverageMissingCoverageInfoTracker(Lifetime lifetime, IShellLocks shellLocks)
    {
      myLifetime = lifetime;
      myShellLocks = shellLocks;
      SessionsWithMissingCoverageInfo = new CollectionEvents<IUnitTestSession>(lifetime, "SolutionCoverageMissingCoverageInfoTracker.Sessions");
    }

    public ICollectionEvents<IUnitTestSession> SessionsWithMissingCoverageInfo { get; }
    public ISimpleSignal CoverageInfoChanged => myCoverageInfoChanged;

    public bool TestCoverageInfoIsMissing(IUnitTestSession session, IUnitTestElement element)
    {
      lock (myMissing)
        return myMissing.TryGetValue(session, out var missing) && missing.Contains(element.GetTestId());
    }

    /// <summary>
    /// A covered run of the session's tests ended, with its coverage snapshot or without.
    /// </summary>
    public void OnCoveredRunFinished(IUnitTestSession session, IEnumerable<IUnitTestElement> elements, bool snapshotReceived)
    {
      // The ids are taken at once on the caller's thread, so a lazy elements sequence is read
      // before the queued update runs.
      var ids = elements.Select(element => element.GetTestId()).ToList();
      myShellLocks.ExecuteOrQueue(myLifetime, "SolutionCoverageMissingCoverageInfoTracker.OnCoveredRunFinished", () =>
      {
        bool isMissing;
        lock (myMissing)
        {
          if (!myMissing.TryGetValue(session, out var missing)) myMissing[session] = missing = new HashSet<DotCoverTestId>();
          // A run with a snapshot clears its tests, one without adds them: from missing {A, B}, a
          // covered run of B gives {A}; a run of C without snapshot then gives {A, C}.
          if (snapshotReceived) missing.ExceptWith(ids);
          else missing.UnionWith(ids);
          isMissing = missing.Count > 0;
        }
        // Added or removed only when membership changes, so no session is held twice; the signal
        // below fires after every run, changed or not.
        if (isMissing && !SessionsWithMissingCoverageInfo.Contains(session)) SessionsWithMissingCoverageInfo.Add(session);
        if (!isMissing && SessionsWithMissingCoverageInfo.Contains(session)) SessionsWithMissingCoverageInfo.Remove(session);
        myCoverageInfoChanged.Fire();
      });
    }
  }
}
