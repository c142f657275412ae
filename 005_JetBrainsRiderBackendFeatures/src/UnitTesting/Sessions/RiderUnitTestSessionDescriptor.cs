/*
 * Connects one unit test session to its frontend model: it builds an RdUnitTestSession keyed by
 * the session id, a tree host, a text filter and ten status filters, and keeps their values in
 * step with the backend. Result changes, tree changes and idle changes only queue a status
 * refresh. A 50 ms grouping event coalesces these requests into one UpdateState call on the main
 * thread. UpdateState publishes the session state and per-filter counts, then the reason an empty
 * tree is empty. Result details are pushed separately by a result data updater when results or the
 * frontend selection change. Initialize must run after construction, because the filters it
 * creates are read by every refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.IDE.StackTrace;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features.UnitTesting.Filters;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Exploration;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Initialization;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Caches;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.Converters;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Collections;

#nullable disable
namespace JetBrains.Rider.Backend.Features.UnitTesting.Sessions
{
  public class RiderUnitTestSessionDescriptor : UnitTestSessionDescriptorSuperBase
  {
    [NotNull]
    private readonly ILogger myLogger;
    [NotNull]
    private readonly IShellLocks myLocks;
    [NotNull]
    private readonly IconHost myIconHost;
    [NotNull]
    private readonly IUnitTestElementRepository myElementRepository;
    [NotNull]
    private readonly RiderUnitTestSessionConductor myConductor;
    [NotNull]
    private readonly RiderUnitTestBuildWatcher myBuildWatcher;
    [NotNull]
    private readonly IByTargetFrameworkCache myByTargetFrameworkCache;
    /// <summary>
    /// Created on first use by UpdateState, from the descriptor's lifetime, session and result
    /// manager.
    /// </summary>
    [NotNull]
    private readonly Lazy<UnitTestSessionProgressBarViewModel> myProgressBar;
    /// <summary>
    /// Coalesces status refresh requests and then runs UpdateState on its outgoing side.
    /// </summary>
    [NotNull]
    private readonly GroupingEvent myUpdateStateEvent;
    [NotNull]
    private readonly RiderUnitTestSessionResultDataUpdater myResultDataUpdater;
    /// <summary>
    /// Null until Initialize assigns it, so readers before then must guard, as
    /// HasTestsWithGivenStatus does. Slot order matches CreateFilters and is the index order of the
    /// frontend FilterCount entries.
    /// </summary>
    [NotNull]
    private IUnitTestSessionStatusFilter[] myAllFilters;
    [NotNull]
    public RdUnitTestSession RdSession { get; }

    [NotNull]
    public RiderUnitTestTreeHost TreeHost { get; }

    /// <summary>
    /// Starts at 0 and is bound to the descriptor's lifetime.
    /// </summary>
    public Property<int> LaunchCount { get; }

    private object myLaunchCountLock = new object();

    public RiderUnitTestSessionDescriptor(
      Lifetime lifetime,
      [NotNull] ILogger logger,
      [NotNull] ISolution solution,
      [NotNull] IShellLocks locks,
      [NotNull] IconHost iconHost,
      [NotNull] IUnitTestSession session,
      [NotNull] IUnitTestResultManager resultManager,
      [NotNull] IUnitTestViewModelFactory viewModelFactory,
      [NotNull] StackTracePathResolverCache pathResolverCache,
      [NotNull] IUnitTestElementRepository elementRepository,
      [NotNull] IMainWindowPopupWindowContext windowPopupWindowContext,
      [NotNull] RiderUnitTestSessionConductor conductor,
      [NotNull] RiderUnitTestSessionResultDataConverter resultDataConverter,
      [NotNull] RiderUnitTestBuildWatcher buildWatcher,
      [NotNull] IUnitTestExplorationFacade explorationFacade,
      [NotNull] IByTargetFrameworkCache byTargetFrameworkCache,
      [NotNull] IUnitTestingInitializationAwaiter utReadyTask)
      : base(lifetime, solution, session, elementRepository, resultManager, viewModelFactory, pathResolverCache, utReadyTask)
    {
      this.myLogger = logger;
      this.myLocks = locks;
      this.myIconHost = iconHost;
      this.myElementRepository = elementRepository;
      this.myConductor = conductor;
      this.myBuildWatcher = buildWatcher;
      this.myByTargetFrameworkCache = byTargetFrameworkCache;
      // The frontend session shares the backend session id, which is also the id used to ignore
      // result events of other sessions.
      this.RdSession = new RdUnitTestSession(session.Id);
      // Every available tree grouping and the predefined ones go to the grouping controller, which
      // the tree host uses for presentation.
      IUnitTestSessionTreePresentation[] allGroupings = UnitTestSessionTreeGroupings.GetSessionProviders(solution, session);
      UnitTestPredefinedGrouping[] predefinedGroupings = UnitTestPredefinedGrouping.GetPredefinedGroupings();
      RiderUnitTestGroupingController presentationController
        = new RiderUnitTestGroupingController(logger, this, allGroupings, predefinedGroupings);
      this.TreeHost = new RiderUnitTestTreeHost(lifetime, logger, locks, this.RdSession.TreeDescriptor, this, iconHost, windowPopupWindowContext, presentationController, explorationFacade, 1);
      this.myProgressBar = Lazy.Of<UnitTestSessionProgressBarViewModel>(() => new UnitTestSessionProgressBarViewModel(this.myLifetime, this.Session, this.ResultManager));
      this.LaunchCount = new Property<int>(myLifetime, "RiderUnitTestSessionDescriptor::LaunchCount", 0);
      // Requests within a 50 ms window lead to one refresh rather than one per event.
      this.myUpdateStateEvent = this.myLocks.CreateGroupingEvent(this.myLifetime, "UnitTestStatusUpdate", 50.Milliseconds());
      // The subscription ends with the lifetime, so no refresh runs after the descriptor is torn
      // down.
      this.myUpdateStateEvent.Outgoing.Advise(this.myLifetime, () => this.UpdateState());
      // Owns pushing result details to the frontend and needs the tree host and RdSession built
      // above.
      this.myResultDataUpdater = new RiderUnitTestSessionResultDataUpdater(this.myLifetime, this.myLogger.GetSublogger("ResultDataUpdater"), this.myLocks, this.Session, resultDataConverter, this.TreeHost, this.RdSession);
      // Leaves a verbose log entry with the session id when the descriptor's lifetime ends.
      this.myLifetime.OnTermination(() => this.LogDiagnostics("Lifetime is terminated"));
    }

    /// <summary>
    /// Once the frontend has the session, its tree is sent and kept in step, and the session's state,
    /// filter counts and detail pane follow its results, its tree, its launch and the selection.
    /// </summary>
    public override void Initialize()
    {
      base.Initialize();
      // The text filter becomes the session filter and is also passed to every status filter, so
      // status counts reflect the current search query.
      var textFilter = new RiderUnitTestTextFilter(this.myLifetime, this.myLocks, this.TreeModel);
      this.Filter.Value = textFilter;
      // Must come before any status refresh is queued, since UpdateState and InvalidateEmptyText
      // index this array.
      this.myAllFilters = CreateFilters(this.myLifetime, this.TreeModel, this.ResultManager, textFilter);
      this.TreeHost.Initialize();
      // Search text typed in the frontend flows one way into the backend text filter.
      this.RdSession.TreeDescriptor.TextFilter.Advise(this.myLifetime, query => textFilter.SearchQuery.Value = query);
      this.ResultManager.ResultsChanged.Advise(this.myLifetime, session =>
      {
        // The result manager reports changes for all sessions, and only this session's changes
        // should trigger a refresh here.
        if (session.Id != this.Session.Id) return;
        this.QueueUpdateStatus();
        this.myResultDataUpdater.QueueUpdate();
      });
      // Structural tree changes and idle transitions affect counts and state but not the detail
      // pane, so they only queue a status refresh.
      this.TreeModel.Changed.Advise(this.myLifetime, _ => this.QueueUpdateStatus());
      this.Session.IsIdle.Change.Advise(this.myLifetime, _ => this.QueueUpdateStatus());
      // A selection change in the frontend only needs the detail data updated, not the session
      // state.
      this.RdSession.TreeDescriptor.SelectedNodes.Change.Advise(this.myLifetime, _ => this.myResultDataUpdater.QueueUpdate());
      // Sends an initial state even if no event arrives.
      this.QueueUpdateStatus();
    }

    /// <summary>
    /// Called from several event handlers; the grouping event merges the calls.
    /// </summary>
    private void QueueUpdateStatus() => this.myUpdateStateEvent.FireIncomingDontProlongate();

    private void LogDiagnostics(string message)
    {
      this.myLogger.Verbose($"DESCRIPTOR[{this.Session.Id}]: {message}");
    }

    private void InvalidateEmptyText()
    {
      // Reads tree and frontend properties that belong to the main thread.
      this.myLocks.AssertMainThread();
      // Does nothing once the lifetime has ended, so a late refresh does not write to a torn-down
      // model.
      this.myLifetime.TryExecute(() =>
      {
        // Index 0 is the all-tests filter, per CreateFilters order.
        TestCount allTests = this.myAllFilters.First<IUnitTestSessionStatusFilter>().Count.Value;
        // The repository has solution tests, so an empty view comes from the tree itself. A zero
        // total in the all-tests filter means the tree is empty, and anything else points to an
        // active filter.
        if (this.myElementRepository.Query(SolutionCriterion.Instance).Any<IUnitTestElement>())
        {
          this.RdSession.TreeDescriptor.EmptyReason.Value = allTests.Total == 0 ? RdUnitTestEmptyReason.TreeIsEmpty : RdUnitTestEmptyReason.FilterIsNotEmpty;
        }
        else
        {
          // With no tests in the solution at all, the build watcher decides which empty-tree
          // reason to show.
          this.RdSession.TreeDescriptor.EmptyReason.Value = this.myBuildWatcher.GetRelevantEmptyTreeReason();
        }
      });
    }

    private void UpdateState()
    {
      this.myLocks.AssertMainThread();
      // Status of the tree root, which sums up the whole session.
      UnitTestStatusTuple status = this.TreeModel.Root.Result.Value.Status;
      // Pending can come from propagated or own status, so both are combined before the pending
      // check. With no propagated status, only the highest own status counts.
      UnitTestStatus unitTestStatus = status.Propagated == UnitTestStatus.None ? status.Own.ToHighestStatus() : status.Propagated | status.Own.ToHighestStatus();
      IUnitTestLaunch unitTestLaunch = this.Session.Launch.Value;
      this.myLogger.Trace($"DESCRIPTOR[{this.Session.Id}]: SendStatus = {status.Merged}");
      // One immutable state object is set at once: progress from the lazily built progress bar
      // (message defaults to an empty string), running and failed flags, merged status and its
      // icon, pending, launch completion (false when there is no launch), and idleness.
      this.RdSession.State.Set(new RdUnitTestSessionState(this.myProgressBar.Value.IsIndeterminate.Value, status.Has(UnitTestStatus.Running), status.Merged.ToRd(), this.myIconHost.Transform(StatusIconConverter.Convert(status, this.TreeModel.Root.Result.Value.Outdated)), status.Has(UnitTestStatus.Failed), this.myProgressBar.Value.Message.Value ?? string.Empty, this.myProgressBar.Value.CompletedCount.Value.Total, this.myProgressBar.Value.TotalCount.Value, unitTestStatus.Has(UnitTestStatus.Pending), unitTestLaunch != null && unitTestLaunch.Status.Value.HasFlag(UnitTestLaunchStatus.Terminated | UnitTestLaunchStatus.Finished), this.Session.IsIdle.Value));
      // Pushes visible and total counts for each filter at the same index the frontend uses.
      for (int index = 0; index < this.myAllFilters.Length; ++index)
      {
        TestCount test = this.myAllFilters[index].Count.Value;
        this.RdSession.TreeDescriptor.FilterCount[index] = new RdUnitTestStatusFilterCount(test.Visible, test.Total);
      }
      // Runs after the counts are updated, because it reads the all-tests count.
      this.InvalidateEmptyText();
    }

    [NotNull]
    private string GetLastRunnerLogPath()
    {
      try
      {
        IList<FileSystemPath> childFiles
          = RiderUnitTestLogConstants.GetRunnerLogFolder().GetChildFiles("*", default(PathSearchFlags), default(FileSystemPathInternStrategy));
        // An empty folder yields an empty string rather than an exception from First.
        return childFiles.Any() ? childFiles.OrderByDescending(f => f.FileCreationTimeUtc).First().FullPath : "";
      }
      catch (Exception)
      {
        // Any file system failure is reported as an empty path instead of propagating.
        return "";
      }
    }

    /// <summary>
    /// Builds the ten status filters in a fixed order starting with all tests. Callers index the
    /// result by position, so reordering changes which frontend count each filter feeds.
    /// </summary>
    [PublicAPI]
    public static IUnitTestSessionStatusFilter[] CreateFilters(
      [NotNull] Lifetime lifetime,
      [NotNull] IUnitTestSessionTree tree,
      [NotNull] IUnitTestResultManager resultManager,
      [NotNull] IUnitTestTreeFilter additionalFilter)
    {
      AllTestsFilter allTestsFilter = new AllTestsFilter(lifetime, tree, additionalFilter);
      RiderSuccessTestsFilter successTestsFilter = new RiderSuccessTestsFilter(lifetime, tree.Session, resultManager, additionalFilter);
      RiderFailedTestsFilter failedTestsFilter = new RiderFailedTestsFilter(lifetime, tree.Session, resultManager, additionalFilter);
      RiderIgnoredTestsFilter ignoredTestsFilter = new RiderIgnoredTestsFilter(lifetime, tree.Session, resultManager, additionalFilter);
      RiderAbortedTestsFilter abortedTestsFilter = new RiderAbortedTestsFilter(lifetime, tree.Session, resultManager, additionalFilter);
      RiderInconclusiveTestsFilter inconclusiveTestsFilter = new RiderInconclusiveTestsFilter(lifetime, tree.Session, resultManager, additionalFilter);
      RiderUnknownTestsFilter unknownTestsFilter = new RiderUnknownTestsFilter(lifetime, tree.Session, resultManager, additionalFilter);
      RiderPendingTestsFilter pendingTestsFilter = new RiderPendingTestsFilter(lifetime, tree.Session, resultManager, additionalFilter);
      RiderRunningTestsFilter runningTestsFilter = new RiderRunningTestsFilter(lifetime, tree.Session, resultManager, additionalFilter);
      RiderBrokenTestsFilter brokenTestsFilter = new RiderBrokenTestsFilter(lifetime, tree.Session, resultManager, additionalFilter);
      // Ten entries: all, success, failed, ignored, aborted, inconclusive, unknown, pending,
      // running and broken.
      return new IUnitTestSessionStatusFilter[10]
      {
        allTestsFilter,
        successTestsFilter,
        failedTestsFilter,
        ignoredTestsFilter,
        abortedTestsFilter,
        inconclusiveTestsFilter,
        unknownTestsFilter,
        pendingTestsFilter,
        runningTestsFilter,
        brokenTestsFilter
      };
    }

    /// <summary>
    /// Tells whether the filter for the given status counts any test.
    /// </summary>
    public bool HasTestsWithGivenStatus(UnitTestStatus status)
    {
      IUnitTestSessionStatusFilter[] allFilters = this.myAllFilters;
      IUnitTestSessionStatusFilter matchingFilter;
      // Before Initialize the filters do not exist, so the answer is false.
      if (allFilters == null)
      {
        matchingFilter = null;
      }
      else
      {
        // The first filter whose Status equals the requested one is used; if no filter has that
        // status, the result is false.
        matchingFilter = allFilters.FirstOrDefault(f => f.Status == status);
      }
      // Uses Total rather than Visible, so tests hidden from the view still count.
      return matchingFilter != null && matchingFilter.Count.Value.Total > 0;
    }
  }
}
