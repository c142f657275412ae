/*
 * Marks unit tests outdated when edited source code maps to coverage nodes that those tests
 * covered. Changed source code info from the PSI change notifier goes into a pending set, and a
 * 300 ms grouping event batches it. Each batch is resolved on a free-threaded scheduler into test
 * ids, using the snapshot's source-to-node mapper and reverse coverage provider. The matching test
 * elements and their descendants are then marked outdated under a read lock. The handlers exist
 * only while the setting is on, a workspace is bound and a snapshot container is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Common.Util;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting.Settings;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.dotCover.Shared.LightContainer;
using JetBrains.dotCover.Shared.Tasks;
using JetBrains.dotCover.Workspace;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;
using JetBrains.dotCover.Workspace.Contract.CoverageTreeReverseCoverage;
using JetBrains.dotCover.Workspace.Contract.SourceCodeMapping;
using JetBrains.dotCover.Workspace.Contract.UnitTesting;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.TestRunner.Abstractions.Objects;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Collections;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.PsiBasedAffectedTestsDetection
{
  [SolutionComponent]
  internal class PsiBasedAffectedTestsDetector
  {
    /// <summary>
    /// Component lifetime, used for the final yield in FindAffectedTestsAsync; the coverage lookups
    /// use the per-snapshot lifetime instead.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IUnitTestElementManager myUnitTestElementManager;
    private readonly IUnitTestResultManager myUnitTestResultManager;
    private readonly IThreading myThreading;
    /// <summary>
    /// Collapses bursts of change notifications: incoming firings are grouped, and each Outgoing
    /// firing runs ProcessGroupedPsiChanges.
    /// </summary>
    private readonly GroupingEvent myPsiChangeDetectedGroupingEvent;
    /// <summary>
    /// Changes waiting to be mapped. Entries leave the set only after the batch that read them
    /// finishes, and the Full comparer decides what counts as a duplicate.
    /// </summary>
    private readonly JetHashSet<SourceCodeInfo> myUnprocessedSourceCodeInfo;


    public PsiBasedAffectedTestsDetector(Lifetime lifetime, ILogger logger, IPsiChangesNotifier psiChangesNotifier,
                                         ISolutionCoverageWorkspaceController solutionCoverageWorkspaceController,
                                         IUnitTestElementManager unitTestElementManager, IUnitTestResultManager unitTestResultManager,
                                         ISettingsStore settingsStore, IThreading threading)
    {
      this.myLifetime = lifetime;
      this.myLogger = logger;
      this.myUnitTestElementManager = unitTestElementManager;
      this.myUnitTestResultManager = unitTestResultManager;
      this.myThreading = threading;
      myPsiChangeDetectedGroupingEvent = threading.CreateGroupingEvent(lifetime, nameof (PsiBasedAffectedTestsDetector) + ".PsiChangeDetectedGroupingEvent", 300.Milliseconds());
      myPsiChangeDetectedGroupingEvent.Incoming.LogFirings(lifetime, logger);
      myPsiChangeDetectedGroupingEvent.Outgoing.LogFirings(lifetime, logger);
      myUnprocessedSourceCodeInfo = new JetHashSet<SourceCodeInfo>(SourceCodeInfoEqualityComparer.Full);
      var settings = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      IProperty<bool> usePsiBasedChangesDetection = settings.GetValueProperty<ContinuousTestingSettings, bool>(lifetime, (Expression<Func<ContinuousTestingSettings, bool>>) (s => s.UsePsiBasedChangesDetection), null);
      // Subscribe runs for the workspace already bound, if there is one, and again for each later
      // binding.
      solutionCoverageWorkspaceController.TryExecuteWithWorkspace(Subscribe);
      solutionCoverageWorkspaceController.BoundToWorkspace.Advise(lifetime, Subscribe);
      return;

      void Subscribe(IWorkspace workspace)
      {
        // The nested lifetimes stack, so the handlers live only while the workspace exists, the
        // setting stays true and a snapshot container is non-null; each new snapshot gets its own
        // mapper and provider instances.
        usePsiBasedChangesDetection.WhenTrue(workspace.Lifetime, lt =>
        {
          workspace.SnapshotContainer.WhenNotNull(lt, (snapshotLifetime, snapshotContainer) =>
          {
            ISourceCodeToCoverageTreeMapper sourceCodeToCoverageTreeMapper = snapshotContainer.GetComponent<ISourceCodeToCoverageTreeMapper>();
            ICoverageTreeReverseCoverageProvider coverageTreeReverseCoverageProvider = snapshotContainer.GetComponent<ICoverageTreeReverseCoverageProvider>();
            myPsiChangeDetectedGroupingEvent.Outgoing.Advise(snapshotLifetime, () => ProcessGroupedPsiChanges(snapshotLifetime, sourceCodeToCoverageTreeMapper, coverageTreeReverseCoverageProvider));
            psiChangesNotifier.Advice(snapshotLifetime, change =>
            {
              foreach (SourceCodeInfo sourceCodeInfo in change.ChangedCodeInfo)
                OnPsiChangeDetected(sourceCodeInfo);
            });
          });
        });
      }
    }

    private void OnPsiChangeDetected(SourceCodeInfo sourceCodeInfo)
    {
      // A change that is already pending does not fire the event again, so repeated edits of the
      // same code within one batch cost one lookup.
      if (!myUnprocessedSourceCodeInfo.Add(sourceCodeInfo))
        return;
      myPsiChangeDetectedGroupingEvent.FireIncomingDontProlongate();
    }

    private void ProcessGroupedPsiChanges(Lifetime lifetime, ISourceCodeToCoverageTreeMapper sourceCodeToCoverageTreeMapper, ICoverageTreeReverseCoverageProvider coverageTreeReverseCoverageProvider)
    {
      // Copies the pending set so the batch stays fixed while new changes keep arriving in the
      // set.
      List<SourceCodeInfo> unprocessedSourceCodeInfo = new List<SourceCodeInfo>(myUnprocessedSourceCodeInfo);
      Task task = FindAffectedTestsAsync(lifetime, sourceCodeToCoverageTreeMapper, coverageTreeReverseCoverageProvider, (IEnumerable<SourceCodeInfo>)unprocessedSourceCodeInfo);
      task.LogOnFaulted(myLogger, false);
      // ContinueWith without options runs after success, fault or cancellation, so the batch
      // leaves the pending set in each case; only the copied entries are removed, and the removal
      // runs on the guarded main thread scheduler.
      task.ContinueWith(_ => myUnprocessedSourceCodeInfo.RemoveRange(unprocessedSourceCodeInfo), myThreading.Tasks.GuardedMainThreadScheduler);
    }

    private async Task FindAffectedTestsAsync(Lifetime lifetime, ISourceCodeToCoverageTreeMapper sourceCodeToCoverageTreeMapper, ICoverageTreeReverseCoverageProvider coverageTreeReverseCoverageProvider, IEnumerable<SourceCodeInfo> changedSourceCodeInfo)
    {
      // Moves the coverage lookups off the calling thread before any awaits on the mapper.
      await myThreading.Tasks.YieldToIfNeeded(lifetime, Scheduling.FreeThreaded);
      JetHashSet<UnitTestElementPersistentId> testIds = new JetHashSet<UnitTestElementPersistentId>();
      foreach (SourceCodeInfo sourceCodeInfo in changedSourceCodeInfo)
      {
        CoverageNodeId coverageNodeId = await sourceCodeToCoverageTreeMapper.TryFindCoverageNode(sourceCodeInfo);
        // Source code with no coverage node contributes no tests.
        if (!(coverageNodeId == null))
        {
          IEnumerable<UnitTestSessionTestId> enumerable = await coverageTreeReverseCoverageProvider.GetTestsCoveringNode(coverageNodeId);
          // The hash set collapses tests found through several nodes: if two edited methods are
          // both covered by test A, A is collected once.
          testIds.AddRange(enumerable.Select(sessionTestId => sessionTestId.PersistentElementId));
        }
      }
      // With no covering tests, nothing is marked and no read lock is taken.
      if (testIds.Count == 0)
        return;
      await myThreading.Tasks.YieldIfNeeded(myLifetime);
      using (ReadLockCookie.Create())
      {
        // Dfs visits each element's children too, so marking a fixture also marks every test below
        // it.
        foreach (IUnitTestElement unitTestElement in myUnitTestElementManager.GetElementsByPersistentIds(testIds))
          unitTestElement.Dfs(e => e.Children, e => myUnitTestResultManager.MarkOutdated(e));
      }
    }
  }
}
