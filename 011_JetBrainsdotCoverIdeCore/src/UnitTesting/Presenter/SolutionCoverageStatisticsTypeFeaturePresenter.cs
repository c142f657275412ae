/*
 * Presents the choice of which tests the solution coverage counters are based on: all tests, the
 * continuous testing session, the selected session or the selected tests in it. The constructor
 * builds the bindable properties and then waits for unit test sessions to load. Once they load, it
 * restores the persisted choice and keeps it in sync. Each value of SelectedStatisticsType runs
 * one of the When* handlers under a lifetime that ends when the value changes. The handler tells
 * the tree configurator which group or elements are active and keeps
 * TestsWithMissingCoverageInfoFound current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.BindableLinq.Collections;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Impl.SolutionCoverage;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.dotCover.Ide.Core.UnitTesting.Presenter.Interface;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.Presenters.Interface;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface;
using JetBrains.dotCover.Shared.Tasks;
using JetBrains.dotCover.Workspace.Contract.UnitTesting;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Initialization;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Presenter
{
  [SnapshotPresentationComponent(Instantiation.DemandAnyThreadSafe)]
  public class SolutionCoverageStatisticsTypeFeaturePresenter : SolutionCoverageSnapshotFeaturePresenterBase,
    ISolutionCoverageStatisticsTypeFeaturePresenter
  {
    /// <summary>
    /// Lifetime of the whole presenter; it scopes work that must outlive a single statistics type
    /// selection, such as the sessions-loaded callback.
    /// </summary>
    protected readonly Lifetime myLifetime;

    protected readonly IShellLocks myShellLocks;
    protected readonly ILogger myLogger;

    protected readonly IUnitTestElementRepository myElementRepository;
    protected readonly IUnitTestSessionConductor mySessionConductor;

    /// <summary>
    /// This and the other services taken from the presentation context stay null when the workspace
    /// is not solution coverage, because the constructor returns before assigning them.
    /// </summary>
    protected readonly ISolutionCoverageMissingCoverageInfoTracker myMissingCoverageInfoTracker;
    protected readonly IUnitTestSessionRepository mySessionRepository;

    private readonly ISolutionCoverageNotificationsSink myNotificationsSink;
    private readonly ISolutionCoverageAnalyzableElementsProvider myAnalyzableElementsProvider;
    private readonly IContinuousTestingController myContinuousTestingController;
    private readonly IUnitTestsCoverageTreeConfigurator myUnitTestsCoverageTreeConfigurator;

    /// <summary>
    /// Properties are created before the IsSolutionCoverage check so they exist in every case, but
    /// only solution coverage workspaces wire them up and set IsAvailable.
    /// </summary>
    public SolutionCoverageStatisticsTypeFeaturePresenter(
      Lifetime lifetime,
      [NotNull] IShellLocks shellLocks,
      [NotNull] ILogger logger,
      [NotNull] IWorkspaceContext workspaceContext,
      [NotNull] IWorkspacePresentationContext presentationContext,
      [NotNull] IUnitTestsCoverageTreeConfigurator unitTestsCoverageTreeConfigurator,
      [NotNull] ISolutionCoveragePresentationState presentationState)
      : base(workspaceContext)
    {
      myLifetime = lifetime;

      myShellLocks = shellLocks.NotNull(nameof(shellLocks));
      myLogger = logger.NotNull(nameof(logger));

      myUnitTestsCoverageTreeConfigurator = unitTestsCoverageTreeConfigurator.NotNull(nameof(unitTestsCoverageTreeConfigurator));

      IsAvailable = new Property<bool>("SolutionCoverageStatisticsTypeFeaturePresenter.IsAvailable");
      AllStatisticsTypes = new BindableCollection<SolutionCoverageStatisticsType>(SolutionCoverageStatisticsType.AllTypes());
      SelectedStatisticsType = new Property<SolutionCoverageStatisticsType>("SolutionCoverageStatisticsTypeFeaturePresenter.SelectedStatisticsType",SolutionCoverageStatisticsType.AllTests);

      TestsWithMissingCoverageInfoFound = new Property<bool>("SolutionCoverageStatisticsTypeFeaturePresenter.TestsWithMissingCoverageInfoFound");

      // Outside solution coverage the presenter stays inert: IsAvailable keeps its default false
      // and the selected type stays AllTests.
      if (!IsSolutionCoverage)
        return;

      mySessionConductor = presentationContext.GetValue<IUnitTestSessionConductor>();
      myMissingCoverageInfoTracker = presentationContext.GetValue<ISolutionCoverageMissingCoverageInfoTracker>();
      myContinuousTestingController = presentationContext.GetValue<IContinuousTestingController>();
      myAnalyzableElementsProvider = presentationContext.GetValue<ISolutionCoverageAnalyzableElementsProvider>();
      myNotificationsSink = presentationContext.GetValue<ISolutionCoverageNotificationsSink>();

      myElementRepository = presentationContext.GetValue<IUnitTestElementRepository>();
      mySessionRepository = presentationContext.GetValue<IUnitTestSessionRepository>();

      // Once unit testing initialization completes, the session repository is queried on the shell
      // scheduler, which is what eventually raises SessionsLoaded below.
      presentationContext.GetValue<IUnitTestingInitializationAwaiter>().Task.ContinueWith(_ => mySessionRepository.Query(), lifetime, TaskContinuationOptions.None, myShellLocks.Tasks.Scheduler);

      // Show notification in case of delay.
      var lifeDef = lifetime.CreateNested();
      // The waiting notification is bound to the nested lifetime, so it shows until lifeDef is
      // terminated in the loaded callback.
      myNotificationsSink.AddOperationNotification(lifeDef.Lifetime, Strings.WaitingUnitSessionsLoadingMessage);
      // The handler is queued on the shell lock context under myLifetime, so nothing runs if the
      // presenter is gone before sessions load.
      mySessionRepository.SessionsLoaded.WhenTrueOnce(lifetime, () => myShellLocks.ExecuteOrQueue(myLifetime, "SolutionCoverageStatisticsTypeFeaturePresenter.OnSessionLoaded", () =>
      {
        lifeDef.Terminate();

        // The persisted type is read into the property before FlowInto starts writing this
        // property back into the presentation state, so the AllTests default does not replace the
        // stored choice.
        SelectedStatisticsType.Value = presentationState.StatisticsType.GetValue();

        SelectedStatisticsType.FlowInto(lifetime, presentationState.StatisticsType);

        // ForEachValue hands each value its own lifetime, which ends on the next change, so
        // subscriptions made by the previous type's handler are torn down before the new one
        // starts.
        SelectedStatisticsType.ForEachValue(myLifetime,
          (statisticsTypeLifetime, statisticsType) =>
          {
            if (statisticsType == SolutionCoverageStatisticsType.AllTests)
              WhenStatisticsTypeIsAllTests(statisticsTypeLifetime);

            else if (statisticsType == SolutionCoverageStatisticsType.ContinuousTestingSession)
              WhenStatisticsTypeIsContinuousTestingSession(statisticsTypeLifetime);

            else if (statisticsType == SolutionCoverageStatisticsType.SelectedSession
                     || statisticsType == SolutionCoverageStatisticsType.SelectedTests)
            {
              // An active session is needed for these two types, so the active or first session is
              // opened before the active session is observed.
              TryOpenActiveUnitTestSession();
              mySessionConductor.ActiveSession.ForEachValue(statisticsTypeLifetime,
                (activeSessionLifetime, sessionViewModel) =>
                {
                  // With no active session there is nothing to measure, so the flag is cleared and
                  // a null session id is passed to the configurator.
                  if (sessionViewModel == null)
                  {
                    TestsWithMissingCoverageInfoFound.Value = false;
                    myUnitTestsCoverageTreeConfigurator.SetUnitTestSessionTotalGroupAsActiveAsync(null).LogOnFaulted(myLogger);
                    return;
                  }

                  if (statisticsType == SolutionCoverageStatisticsType.SelectedSession)
                    WhenStatisticsTypeIsSelectedSession(activeSessionLifetime, sessionViewModel);
                  else if (statisticsType == SolutionCoverageStatisticsType.SelectedTests)
                    WhenStatisticsTypeIsSelectedTests(activeSessionLifetime, sessionViewModel);
                });
            }
            else
              throw new ArgumentOutOfRangeException($"Unknown statistics type: {statisticsType} ");
          });

        // Availability is set last, after the persisted type has been applied and its handler has
        // started.
        IsAvailable.Value = true;
      }));
    }

    public IProperty<bool> IsAvailable { get; }
    public IBindableCollection<SolutionCoverageStatisticsType> AllStatisticsTypes { get; }
    public IProperty<SolutionCoverageStatisticsType> SelectedStatisticsType { get; }
    public IProperty<bool> TestsWithMissingCoverageInfoFound { get; }


    /// <summary>
    /// Activates the overall total group and sets the flag when any session is tracked as lacking
    /// coverage info.
    /// </summary>
    private void WhenStatisticsTypeIsAllTests(Lifetime lifetime)
    {
      myUnitTestsCoverageTreeConfigurator.SetTotalGroupAsActiveAsync().LogOnFaulted(myLogger);


      void RefreshMissingCoverageInfoFlag()
      {
        // A running session may still change the set, so the count is read only when no tracked
        // session is busy. Example: with sessions A idle and B running, it waits for B to become
        // idle, then rechecks; if both are now idle and the set holds 2, the flag becomes true.
        var session = myMissingCoverageInfoTracker.SessionsWithMissingCoverageInfo.FirstOrDefault(s => !s.IsIdle.Value);
        if (session == null)
          TestsWithMissingCoverageInfoFound.Value = myMissingCoverageInfoTracker.SessionsWithMissingCoverageInfo.Count > 0;
        else
          session.IsIdle.WhenTrueOnce(lifetime, () => myShellLocks.ExecuteOrQueue("SolutionCoverageStatisticsTypeFeaturePresenter.OnSessionIdle", () =>
          {
            // The queued callback can run after the statistics type has changed, so it does
            // nothing once the lifetime has ended.
            if(lifetime.IsAlive)
              RefreshMissingCoverageInfoFlag();
          }));
      }

      RefreshMissingCoverageInfoFlag();

      // Any addition or removal in the tracked set repeats the same evaluation.
      myMissingCoverageInfoTracker.SessionsWithMissingCoverageInfo.AddRemove.Advise_NoAcknowledgement(lifetime, args => RefreshMissingCoverageInfoFlag());
    }


    /// <summary>
    /// A null continuous testing session passes a null id, as when no session is active.
    /// </summary>
    private void WhenStatisticsTypeIsContinuousTestingSession(Lifetime lifetime)
    {
      myContinuousTestingController.ContinuousTestingSession.ForEachValue(lifetime,
        (_, ctSession) =>
        {
          myUnitTestsCoverageTreeConfigurator.SetUnitTestSessionTotalGroupAsActiveAsync(ctSession?.Id.ToString()).LogOnFaulted(myLogger);
        });
    }


    /// <summary>
    /// Activates the total group of the given session; the flag here reflects only whether this one
    /// session is in the missing-info set.
    /// </summary>
    private void WhenStatisticsTypeIsSelectedSession(Lifetime lifetime, IUnitTestSessionTreeViewModel viewModel)
    {
      myUnitTestsCoverageTreeConfigurator.SetUnitTestSessionTotalGroupAsActiveAsync(viewModel.Session.Id.ToString()).LogOnFaulted(myLogger);

      void RefreshIsSessionWithMissingCoverageFlag()
      {
        // Membership is trusted only while the session is idle; otherwise the check waits for idle
        // and re-runs, guarded by the lifetime as in the all-tests case.
        if (viewModel.Session.IsIdle.Value)
          TestsWithMissingCoverageInfoFound.Value = myMissingCoverageInfoTracker.SessionsWithMissingCoverageInfo.Contains(viewModel.Session);
        else
          viewModel.Session.IsIdle.WhenTrueOnce(lifetime, () => myShellLocks.ExecuteOrQueue("SolutionCoverageStatisticsTypeFeaturePresenter.OnSessionIdle", () =>
          {
            if (lifetime.IsAlive)
              RefreshIsSessionWithMissingCoverageFlag();
          }));
      }

      RefreshIsSessionWithMissingCoverageFlag();

      myMissingCoverageInfoTracker.SessionsWithMissingCoverageInfo.AddRemove.Advise_NoAcknowledgement(lifetime, args =>
      {
        // Changes to other sessions are ignored by comparing ids.
        if (args.Value.Id == viewModel.Session.Id)
          RefreshIsSessionWithMissingCoverageFlag();
      });
    }


    /// <summary>
    /// Tracks the tree selection of the active session, throttled by 200 ms grouping events. For
    /// each settled selection it computes analyzable element ids off the UI path and applies them
    /// to the configurator.
    /// </summary>
    private void WhenStatisticsTypeIsSelectedTests(Lifetime lifetime, IUnitTestSessionTreeViewModel viewModel)
    {
      var selectionChangedGroupingEvent = myShellLocks.CreateGroupingEvent(lifetime, "SolutionCoverageStatisticsTypeFeaturePresenter.SelectionChanged", TimeSpan.FromMilliseconds(200));
      // Receives the selection only after the grouping event settles, so rapid clicks in the tree
      // produce one update.
      var selectElementsAndMark = new Property<IReadOnlySet<Int32<IUnitTestElement>>>("SolutionCoverageStatisticsTypeFeaturePresenter.RarelyChangingSelection");

      viewModel
        .SelectedElements.FlowIntoViaGroupingEvent(lifetime, selectElementsAndMark, selectionChangedGroupingEvent, true);

      // Each SelectElements call starts the next lifetime here and ends the previous one,
      // cancelling its pending task, continuation and missing-info subscriptions.
      var selectionLifetimes = new SequentialLifetimes(lifetime);
      selectElementsAndMark.ForEachValue(lifetime, (_, selection) => SelectElements(viewModel.Session.Id.ToString(), selection));


      // Use GroupingEvent in the case of the session indexes the same element with different ids
      // in this case even if the selection is the same, we need to recalculate it for the other indexed element id
      // so an example is NUnit test and ParametrizedNUnit test
      var sessionElementsChangedGroupingEvent = myShellLocks.CreateGroupingEvent(lifetime, "SolutionCoverageStatisticsTypeFeaturePresenter.SessionElementsChanged", TimeSpan.FromMilliseconds(200),
        () => SelectElements(viewModel.Session.Id.ToString(), viewModel.SelectedElements.Value));
      // The collection handler is attached for this lifetime only and detached when the session or
      // statistics type changes.
      lifetime.Bracket(
        () => viewModel.Session.Elements.CollectionChanged += OnSessionElementsCollectionChanged,
        () => viewModel.Session.Elements.CollectionChanged -= OnSessionElementsCollectionChanged);

      // Applies the current selection immediately rather than waiting for the first grouped
      // change.
      SelectElements(viewModel.Session.Id.ToString(), viewModel.SelectedElements.Value);

      void OnSessionElementsCollectionChanged(object sender,
        System.Collections.Specialized.NotifyCollectionChangedEventArgs eventArgs)
      {
        sessionElementsChangedGroupingEvent.FireIncoming();
      }

      void SelectElements(string sessionId, IReadOnlySet<Int32<IUnitTestElement>> selection)
      {
        // Must run on the dispatcher thread because it advances the sequential lifetimes and reads
        // view model state.
        myShellLocks.Dispatcher.AssertAccess();

        selectionLifetimes.Next(selectionLifetime =>
        {
          if (selection == null)
          {
            // A null selection clears the active elements with an empty array instead of resolving
            // ids.
            myUnitTestsCoverageTreeConfigurator.SetActiveElementsAsync(sessionId, EmptyArray<string>.Instance).LogOnFaulted(myLogger);
            return;
          }

          var elements = UT.WithReadLock(() => selection.Select(id => myElementRepository.GetBy(id)).ToList());

          // Analyzable ids are computed as a guarded task and passed to the configurator on the
          // main thread; faults propagate through the continuation, so the notification and
          // LogOnFaulted see them. Ending selectionLifetime cancels both steps.
          var setActiveElements = myShellLocks.Tasks.StartNew(selectionLifetime, Scheduling.MainGuard, () =>
            myAnalyzableElementsProvider.GetAnalyzableElementIds(elements).ToArray())
            .ContinueWithExceptionPropagation(
              activeElements => myUnitTestsCoverageTreeConfigurator.SetActiveElementsAsync(sessionId, activeElements),
              selectionLifetime, myShellLocks.Tasks.UnguardedMainThreadScheduler);

          myNotificationsSink.AddNotification("Updating counters", setActiveElements);

          setActiveElements.LogOnFaulted(myLogger);

          // Missing-coverage checking is scoped to the same selection lifetime, so a new selection
          // replaces it.
          WhenStatisticsTypeIsSelectedTests_ShowMissingCoverageInfoMessage(selectionLifetime, elements);
        });
      }

      //112325 [dotCover 2020.2][Notification] We never tell the user that selected tests doesn't have coverage
      void WhenStatisticsTypeIsSelectedTests_ShowMissingCoverageInfoMessage(Lifetime innerLifetime, IReadOnlyList<IUnitTestElement> elements)
      {
        // Rechecks run on three triggers: once now, whenever tracked coverage info changes, and
        // each time the session becomes idle.
        var missingCoverageInfoLifetime = new SequentialLifetimes(innerLifetime);
        CheckMissingCoverageInfo();

        myMissingCoverageInfoTracker.CoverageInfoChanged.Advise(innerLifetime, CheckMissingCoverageInfo);

        viewModel.Session.IsIdle.WhenTrue(innerLifetime, lt => myShellLocks.ExecuteOrQueue("SolutionCoverageStatisticsTypeFeaturePresenter.CheckMissingCoverageInfo", () => { if (innerLifetime.IsAlive) CheckMissingCoverageInfo(); }));

        void CheckMissingCoverageInfo()
        {
          // Next cancels any check still in flight, so only the latest check can set the flag.
          missingCoverageInfoLifetime.Next(lt =>
          {
            var checkMissingCoverageInfo = myShellLocks.Tasks.StartNew(lt, Scheduling.MainGuard, () =>
              {
                // Returns true at the first element missing coverage info. Example: with three
                // selected elements where the second is missing, the loop stops after two lookups.
                // The interruption check lets a superseded check stop early.
                foreach (var element in elements)
                {
                  Interruption.Current.CheckAndThrow();

                  if (myMissingCoverageInfoTracker.TestCoverageInfoIsMissing(viewModel.Session, element))
                    return true;
                }

                return false;
              }
            );
            checkMissingCoverageInfo.LogOnFaulted(myLogger);

            checkMissingCoverageInfo
              .ContinueWith(
                t =>
                {
                  // Results are applied only while the session is idle and only on successful
                  // completion; a result computed during a run is dropped, and the idle trigger
                  // repeats the check later.
                  if (viewModel.Session.IsIdle.Value)
                    TestsWithMissingCoverageInfoFound.Value = t.Result;
                }, lt, TaskContinuationOptions.OnlyOnRanToCompletion, myShellLocks.Tasks.GuardedMainThreadScheduler);
          });
        }
      }
    }

    /// <summary>
    /// Prefers the currently active session and falls back to the first known one; with no sessions
    /// it does nothing.
    /// </summary>
    private void TryOpenActiveUnitTestSession()
    {
      var activeOrFirstSession = mySessionConductor.ActiveSession.Value ?? mySessionConductor.Sessions.FirstOrDefault();
      if (activeOrFirstSession == null)
        return;

      mySessionConductor.OpenSession(activeOrFirstSession.Session, true);
    }
  }
}
