/*
 * Connects the solution coverage browser in the Rider protocol model to the backend. On
 * construction it clears the workspace id, forwards activation requests, turns loading
 * notifications into background progress tasks and a busy flag, and sends error and warning
 * notifications to the client. For a workspace received from BoundToWorkspace or from
 * TryExecuteWithWorkspace, it runs identical steps. It builds a presentation, registers the Rd
 * workspace under its id, and publishes that id until the workspace lifetime ends. Once a snapshot
 * presentation container exists, it binds the statistics-type selection in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.BindableLinq.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.Presenters.Interface;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.DataAccess.Model.Interface;
using JetBrains.dotCover.Core.ComponentContainers;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.dotCover.Ide.Core.UnitTesting.Presenter.Interface;
using JetBrains.dotCover.RiderPlugin.Backend.RdModel;
using JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.CoveringTestsPopup;
using JetBrains.dotCover.RiderPlugin.Backend.Workspaces;
using JetBrains.dotCover.RiderPlugin.Resources;
using JetBrains.dotCover.Shared.Config;
using JetBrains.dotCover.Workspace;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Features.UnitTesting;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.UnitTestFramework.Initialization;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.Rider.Model.Notifications;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.SolutionCoverage
{
  /// <summary>
  /// The class keeps no fields: all its work is subscriptions made in the constructor, each bound
  /// to the given lifetime or to one derived from it.
  /// </summary>
  [SolutionComponent]
  internal class RiderSolutionCoverageBrowser
  {
    public RiderSolutionCoverageBrowser(
      Lifetime lifetime,
      [NotNull] RiderWorkspaceFactory riderWorkspaceFactory,
      [NotNull] SolutionModel solutionModel,
      [NotNull] NotificationsModel rdNotificationsModel,
      [NotNull] ISolution solution,
      [NotNull] IWorkspacePresentationFactory workspacePresentationFactory,
      [NotNull] ISolutionCoverageWorkspaceController solutionCoverageWorkspaceController,
      [NotNull] ISolutionCoverageBrowserActivator activator,
      [NotNull] ISolutionCoverageNotificationsSink notificationsSink,
      [NotNull] IUnitTestingInitializationAwaiter unitTestingInitializationAwaiter,
      [NotNull] IUnitTestSessionRepository unitTestSessionRepository,
      [NotNull] IUnitTestElementRepository unitTestElementRepository,
      [NotNull] IRiderCoveringTestsPopupsHost riderCoveringTestsPopupsHost,
      [NotNull] IUnitTestSessionConductor unitTestSessionConductor,
      [NotNull] ISolutionCoverageAnalyzableElementsProvider analyzableElementsProvider,
      [NotNull] IContinuousTestingController continuousTestingController,
      [NotNull] ISolutionCoverageMissingCoverageInfoTracker missingCoverageInfoTracker,
      [NotNull] IUnitTestSessionManager unitTestSessionManager,
      [NotNull] BackgroundProgressManager backgroundProgressManager)
    {
      var dotCoverModel = solutionModel.GetCurrentSolution().GetDotCoverModel();
      // Starts with no workspace id, so the client shows none until a workspace is bound.
      dotCoverModel.SolutionCoverageBrowser.WorkspaceId.Value = null;

      activator.ActivationRequested.Advise(lifetime, dotCoverModel.SolutionCoverageBrowser.ActivationRequested);

      // Counts the loading notifications that are currently present. For example, with two loads
      // running the count is 2, and IsBusy stays true until both have ended.
      var operationsCount = new Property<int>("RiderSolutionCoverageBrowser.OperationsCount");
      operationsCount.ForEachValue(lifetime, (_, count) => { dotCoverModel.SolutionCoverageBrowser.IsBusy.Value = count > 0; });

      notificationsSink.Notifications.ForEachItem(lifetime, (notificationLifetime, notification) =>
      {
        // Only loading notifications become progress tasks; the other types are handled by the
        // Advise_Add handler below.
        if (notification.Item1 != NotificationType.Loading)
          return;

        // Bracket increments the count now and decrements it when the notification's lifetime
        // ends, so the count follows the live loading notifications.
        notificationLifetime.Bracket(() => operationsCount.Value++, () => operationsCount.Value--);

        // Item2 of the notification fills the header; the task is shown as indeterminate and
        // cannot be cancelled.
        var builder = BackgroundProgressBuilder.Create()
                                               .WithTitle(Strings.CoverageAnalysis)
                                               .WithHeader(Strings.UnitTestCoverageNotification.FormatEx(notification.Item2))
                                               .AsNonCancelable()
                                               .AsIndeterminate();
        // Added under notificationLifetime, so the progress task goes away with its notification.
        backgroundProgressManager.AddNewTask(notificationLifetime, builder);
      });

      // Advise_Add reacts only to additions, so each error or warning is sent to the client once,
      // and removing it from the sink does not retract it.
      notificationsSink.Notifications.AddRemove.Advise_Add(lifetime, args =>
      {
        var type = args.Value.Item1;
        if (type == NotificationType.Loading)
          return;
        var summary = args.Value.Item2;
        // Only Error maps to ERROR; every other non-loading type is shown as WARN.
        var severity = type == NotificationType.Error ? RdNotificationEntryType.ERROR : RdNotificationEntryType.WARN;
        // The fourth argument is true only for errors; no hyperlinks are attached, and the last
        // argument is null.
        var notificationModel = new NotificationModel(
          solution.GetRdProjectId(),
          Strings.UnitTestCoverage,
          summary,
          type == NotificationType.Error,
          severity,
          new List<NotificationHyperlink>(),
          null);
        rdNotificationsModel.Notification(notificationModel);
      });

      solutionCoverageWorkspaceController.BoundToWorkspace.Advise(lifetime, workspace =>
      {
        // lf ends when either the component lifetime or the workspace lifetime ends, so the
        // registration and bindings below outlive neither.
        var lf = Lifetime.DefineIntersection(lifetime, workspace.Lifetime).Lifetime;
        // The object array hands these solution-level services to the presentation; the same list
        // is passed in the TryExecuteWithWorkspace path.
        var presentation = workspacePresentationFactory.CreatePresentation(lf, workspace, new object[]
        {
          unitTestingInitializationAwaiter,
          unitTestSessionRepository,
          unitTestElementRepository,
          riderCoveringTestsPopupsHost,
          unitTestSessionConductor,
          notificationsSink,
          analyzableElementsProvider,
          continuousTestingController,
          missingCoverageInfoTracker,
          unitTestSessionManager
        });

        var rdWorkspace = riderWorkspaceFactory.CreateRiderWorkspace(lf, presentation);

        var workspaceId = workspace.GetComponent<WorkspaceId>();
        // The Rd workspace is keyed by the same id string the client receives in WorkspaceId, so
        // the client can look it up.
        dotCoverModel.Workspaces.Add(lf, workspaceId.ToString(), rdWorkspace);
        dotCoverModel.SolutionCoverageBrowser.WorkspaceId.Value = workspaceId.ToString();

        // Clears the published id when lf ends.
        lf.OnTermination(() => { dotCoverModel.SolutionCoverageBrowser.WorkspaceId.Value = null; });

        // The statistics binding is made with the lifetime WhenNotNull supplies for the container,
        // so its subscriptions end with it.
        presentation.GetComponent<ISnapshotPresentationProvider>().SnapshotPresentationContainer
                    .WhenNotNull(lf, (snapshotLifetime, container) => { BindSolutionCoverageBrowser(snapshotLifetime, dotCoverModel.SolutionCoverageBrowser, container.GetComponent<ISolutionCoverageStatisticsTypeFeaturePresenter>()); });
      });

      // Repeats the BoundToWorkspace steps for the workspace this call supplies.
      solutionCoverageWorkspaceController.TryExecuteWithWorkspace(
        workspace =>
        {
          var lf = Lifetime.DefineIntersection(lifetime, workspace.Lifetime).Lifetime;
          var presentation = workspacePresentationFactory.CreatePresentation(lf, workspace, new object[]
          {
            unitTestingInitializationAwaiter,
            unitTestSessionRepository,
            unitTestElementRepository,
            riderCoveringTestsPopupsHost,
            unitTestSessionConductor,
            notificationsSink,
            analyzableElementsProvider,
            continuousTestingController,
            missingCoverageInfoTracker,
            unitTestSessionManager
          });
          var rdWorkspace = riderWorkspaceFactory.CreateRiderWorkspace(lf, presentation);
          var workspaceId = workspace.GetComponent<WorkspaceId>();
          dotCoverModel.Workspaces.Add(lf, workspaceId.ToString(), rdWorkspace);
          dotCoverModel.SolutionCoverageBrowser.WorkspaceId.Value = workspaceId.ToString();

          lf.OnTermination(() => { dotCoverModel.SolutionCoverageBrowser.WorkspaceId.Value = null; });

          presentation.GetComponent<ISnapshotPresentationProvider>().SnapshotPresentationContainer
                      .WhenNotNull(lf, (snapshotLifetime, container) => { BindSolutionCoverageBrowser(snapshotLifetime, dotCoverModel.SolutionCoverageBrowser, container.GetComponent<ISolutionCoverageStatisticsTypeFeaturePresenter>()); });
        });
    }

    /// <summary>
    /// Syncs the statistics type in both directions. Availability, the list of types and the
    /// selected type's id flow to the client, and the client's ChangeStatisticsType sets the
    /// backend selection by id.
    /// </summary>
    private void BindSolutionCoverageBrowser(Lifetime lifetime, RdDotCoverSolutionCoverageBrowserViewModel rdViewModel, ISolutionCoverageStatisticsTypeFeaturePresenter viewModel)
    {
      viewModel.IsAvailable.FlowIntoRd(lifetime, rdViewModel.IsStatisticsTypeAvailable);

      void UpdateAllStatisticsTypes(IEnumerable<SolutionCoverageStatisticsType> types)
      {
        // Set replaces the whole client list each time. The list is sorted by Id, so its order
        // does not depend on the order of the source collection.
        rdViewModel.AllStatisticsTypes.Set(TypeConverter.ToRd(types).OrderBy(type => type.Id).ToList());
      }

      // On every change signal the full list is rebuilt and resent, not just the changed items.
      viewModel.AllStatisticsTypes.ToSignal(lifetime).Advise(lifetime, UpdateAllStatisticsTypes);

      // Only the type's Id crosses to the client.
      viewModel.SelectedStatisticsType.FlowIntoRd(lifetime, rdViewModel.SelectedStatisticsType, type => type.Id);
      // GetTypeById turns the client's id back into a type before selecting it.
      rdViewModel.ChangeStatisticsType.Advise(lifetime, typeId => { viewModel.SelectedStatisticsType.SetValue(SolutionCoverageStatisticsType.GetTypeById(typeId)); });

      // Pushes the current list at once, so the client has it without waiting for a change signal.
      UpdateAllStatisticsTypes(viewModel.AllStatisticsTypes);
    }
  }
}
