/*
 * Backend model of the unit test explorer window. It builds the tree host that feeds the protocol
 * tree, sets up grouping, filters and readiness, and keeps the protocol's "exploration in
 * progress" flag and empty-tree reason current. Project exploration Started and Finished events
 * adjust a counter under mySync and fire a grouping event. After a 10 ms grouping interval, that
 * event updates the flag and recomputes the empty reason. The empty reason is chosen in priority
 * order: exploring, then elements available, then whatever the build watcher reports.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.UnitTesting.Filters;
using JetBrains.Rider.Backend.Features.UnitTesting.Sessions;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Exploration;
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts;
using JetBrains.MelbeTra.UnitTestFramework.Initialization;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Caches;
using JetBrains.MelbeTra.UnitTestFramework.Settings;
using JetBrains.MelbeTra.UnitTestFramework.UI.Explorer;
using JetBrains.MelbeTra.UnitTestFramework.UI.Explorer.Browser;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  internal class RiderUnitTestExplorerDescriptor : UnitTestBrowserDescriptorBase, IUnitTestExplorerWindowService
  {
    [NotNull] private readonly IShellLocks myLocks;
    [NotNull] private readonly IUnitTestElementStore myElementStore;
    [NotNull] private readonly RiderUnitTestBuildWatcher myBuildWatcher;
    [NotNull] private readonly RdUnitTestHost myRdHost;
    [NotNull] private readonly RiderUnitTestTreeHost myTreeHost;
    /// <summary>
    /// Number of project explorations that have started and not yet finished; any positive value
    /// means exploration is running. It is read and written under mySync.
    /// </summary>
    [NotNull] private readonly IProperty<int> myRunningExplorationCount;
    [NotNull] private readonly object mySync;

    public RiderUnitTestExplorerDescriptor(Lifetime lifetime, [NotNull] ILogger logger, [NotNull] IShellLocks locks, [NotNull] ISolution solution, [NotNull] IconHost iconHost,
      [NotNull] SolutionModel solutionModel, [NotNull] IUnitTestingSettings settings, [NotNull] IUnitTestElementStore elementStore, [NotNull] IUnitTestElementRepository elementRepository,
      [NotNull] IUnitTestViewModelFactory viewModelFactory,
      [NotNull] IMainWindowPopupWindowContext windowPopupWindowContext, [NotNull] RiderUnitTestBuildWatcher buildWatcher, [NotNull] IUnitTestExplorationFacade explorationFacade,
      [NotNull] IByTargetFrameworkCache byTargetFrameworkCache, [NotNull] IUnitTestingInitializationAwaiter utReadyTask)
      : base(lifetime, solution, settings, elementStore, elementRepository, viewModelFactory, utReadyTask)
    {
      // Created first because the event handlers and InvalidateEmptyText set up below lock on it.
      mySync = new object();

      myLocks = locks;
      myElementStore = elementStore;
      myBuildWatcher = buildWatcher;
      myRdHost = solutionModel.GetCurrentSolution().GetRdUnitTestHost();

      var descriptor = myRdHost.ExplorerDescriptor;

      var grouper = new RiderUnitTestGroupingController(logger, this, UnitTestExplorerTreeGroupings.GetBrowserProviders(solution), UnitTestPredefinedGrouping.GetPredefinedGroupings());

      myTreeHost = new RiderUnitTestTreeHost(lifetime, logger, locks, descriptor, this, iconHost, windowPopupWindowContext, grouper, explorationFacade, 1);
      myTreeHost.Initialize();

      // Each refresh request from the protocol descriptor queues a rebuild of the tree model.
      descriptor.Refresh.Advise(lifetime, _ => myTreeHost.QueueRefreshModel());

      myRunningExplorationCount = new Property<int>("RiderUnitTestExplorerDescriptor::RunningCount");

      // Turns the counter into the boolean protocol flag and then recomputes the empty-tree reason
      // from the new count.
      void UpdateExplorationIsInProgress()
      {
        myRdHost.ExplorationIsInProgress.SetValue(myRunningExplorationCount.Value > 0);
        InvalidateEmptyText();
      }

      // Handlers fire this event instead of updating directly, so a burst of start and finish
      // notifications leads to an update after the 10 ms interval rather than one per
      // notification.
      var updateEvent = locks.GroupingEvents.CreateEvent(lifetime, nameof(RiderUnitTestExplorerDescriptor) + "::UpdateExplorationIsInProgress",
        TimeSpan.FromMilliseconds(10), Rgc.Guarded, UpdateExplorationIsInProgress);

      InitializeRunningExplorationCount(lifetime, updateEvent);

      var targetFrameworkFilter = new UnitTestTargetFrameworkFilter(myLifetime, myElementStore, byTargetFrameworkCache);
      var textFilter = new UnitTestTextFilter(myLifetime, myLocks, TreeModel);

      // Runs for each non-null filter value and acts only once the compound filter stops being
      // busy.
      void FilterChanged(Lifetime lt, IUnitTestTreeFilter value)
      {
        value.As<CompoundUnitTestTreeFilter>().IsBusy.WhenFalse(lt, _ =>
        {
          // Auto-expansion happens only for small filtered trees: with a non-empty search and 120
          // items everything is expanded, while at 300 or more the tree is left as it is.
          if (StringUtil.IsNotEmpty(textFilter.SearchQuery.Value) && TreeModel.Items.Count < 300)
            myTreeHost.ExpandAll(false);

          myLocks.ExecuteOrQueueEx(myLifetime, $"{nameof(RiderUnitTestSessionDescriptor)}::WhenNotBusy", () =>
          {
            // The protocol is told the filter has been applied only if the protocol tree is bound.
            if (myTreeHost.ProtocolTree.IsBound) myTreeHost.ProtocolTree.FilterIsApplied();
          });
        });
      }

      var filter = new CompoundUnitTestTreeFilter(myLifetime, targetFrameworkFilter, textFilter);
      // Assigned before the subscription below, so FilterChanged also runs for this initial
      // filter.
      Filter.Value = filter;
      Filter.ForEachValue_NotNull(myLifetime, FilterChanged);

      var filterHelper = new RiderUnitTestFilterHelper(myLifetime, myLocks, descriptor);
      filterHelper.Initialize(filter, targetFrameworkFilter, textFilter);

      // The protocol tree reports ready only when both the tree host and the text filter are
      // ready.
      myTreeHost.ProtocolTree.IsReady.Set(_ =>
      {
        var isReady = myTreeHost.IsReady && textFilter.IsReady;
        if (isReady)
          logger.Trace("Explorer IsReady = true");
        return isReady;
      });

      // Changes in the build watcher's state can change the empty reason, so it is recomputed on
      // each change.
      myBuildWatcher.IsReady.ForEachValue(lifetime, (lt, value) => InvalidateEmptyText());
      myBuildWatcher.BuildIsNeeded.ForEachValue(lifetime, (lt, value) => InvalidateEmptyText());

      InvalidateEmptyText();
    }

    /// <summary>
    /// Must be called on the main thread and does nothing once the lifetime has ended. For example,
    /// with a count of 0 and 5 elements in the store, the reason becomes ElementsAvailable; with no
    /// elements, the build watcher decides.
    /// </summary>
    private void InvalidateEmptyText()
    {
      myLocks.AssertMainThread();

      myLifetime.TryExecute(() =>
      {
        // Only the counter read is locked, because the exploration event handlers change it under
        // the same lock.
        lock (mySync)
        {
          if (myRunningExplorationCount.Value > 0)
          {
            myTreeHost.ProtocolTree.EmptyReason.Value = RdUnitTestEmptyReason.Exploring;
            return;
          }
        }

        if (myElementStore.Count > 0)
        {
          myTreeHost.ProtocolTree.EmptyReason.Value = RdUnitTestEmptyReason.ElementsAvailable;
          return;
        }
        myTreeHost.ProtocolTree.EmptyReason.Value = myBuildWatcher.GetRelevantEmptyTreeReason();
      });
    }

    /// <summary>
    /// The count stays correct only if every Started event is matched by a Finished event. Each
    /// change fires the grouping event while still holding the lock.
    /// </summary>
    private void InitializeRunningExplorationCount(Lifetime lifetime, GroupingEvent updateEvent)
    {
      UT.Events.Exploration.Project.Started.Subscribe(lifetime, _ =>
      {
        lock (mySync)
        {
          myRunningExplorationCount.Value += 1;
          updateEvent.FireIncomingDontProlongate();
        }
      });
      UT.Events.Exploration.Project.Finished.Subscribe(lifetime, _ =>
      {
        lock (mySync)
        {
          myRunningExplorationCount.Value -= 1;
          updateEvent.FireIncomingDontProlongate();
        }
      });
    }

    /// <summary>
    /// Selects the element's node in the explorer tree and navigates to it; a node that cannot be
    /// found is logged as a warning.
    /// </summary>
    public void OpenInExplorer(Int32<IUnitTestElement> elementId)
    {
      var treeNode = myTreeHost.Descriptor.TrySelectElement(elementId);
      if (treeNode == null)
      {
        var logger = Logger.GetLogger<RiderUnitTestExplorerDescriptor>();
        logger.Warn($"Can not navigate to {elementId} node");
      }
      myTreeHost.Navigate(treeNode, true);
    }
  }
}
