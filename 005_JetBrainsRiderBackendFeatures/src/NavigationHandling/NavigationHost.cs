/*
 * Decides how a navigation point is carried out. Editor, file, assembly-explorer and
 * declared-element points are navigated locally inside a short navigation command.
 * Solution-explorer points become NavigateToSolutionView requests on the protocol navigation
 * model, identified by a path and a project-model view id. Any other point only produces a "not
 * implemented" tooltip. HostNavigationManager reaches this class through SendNavigation.
 */
using JetBrains.ActionManagement;
using JetBrains.Application.UI.Tooltips;
using JetBrains.Lifetimes;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.Services.Toolwindow;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.MelbeTra.Features.Navigation.Navigation;
using JetBrains.MelbeTra.Features.Navigation.Navigation.FindUsages.Windows;
using JetBrains.MelbeTra.Features.Navigation.Navigation.FindUsages.Windows.SingleView;
using JetBrains.MelbeTra.Features.Navigation.Navigation.GoTo.FileSystem;
using JetBrains.MelbeTra.Features.Navigation.Navigation.SearchResultInvalidation;
using JetBrains.DocumentManagers;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Navigation;
using JetBrains.Application.UI.ActionsRevised;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.NavigationExecution;
using JetBrains.MelbeTra.Feature.Services.Navigation.Targets;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.Running.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.Rider.Backend.Features.NavigationHandling.Features;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.UI.Application.PopupWindowManager;
using JetBrains.Util;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.DocumentModel;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.NavigationHandling
{
  [SolutionComponent]
  class NavigationHost
  {
    private readonly RiderNavigationModel myModel;
    private readonly ITooltipManager myTooltipManager;
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private readonly RiderCommandProcessorHost myCommandProcessorHost;

    public NavigationHost(ISolution solution, ITooltipManager tooltipManager, ProjectModelViewHost projectModelViewHost, RiderCommandProcessorHost commandProcessorHost)
    {
      // The protocol navigation model is fetched once, when the component is created, and reused
      // for every request.
      myModel = solution.GetProtocolSolution().GetRiderNavigationModel();
      myTooltipManager = tooltipManager;
      myProjectModelViewHost = projectModelViewHost;
      myCommandProcessorHost = commandProcessorHost;
    }

    public void SendNavigation(INavigationPoint point, NavigationOptions options)
    {
      // Type checks are tried in sequence. A point matching any listed type is navigated by its
      // own Navigate method and never reaches the switch below.
      if (point is TextNavigationPoint || point is FileSystemPathNavigationPoint ||
          point is ProjectFileNavigationPoint ||
          point is AssemblyExplorerModuleNavigationPoint ||
          point is AssemblyExplorerNamespaceNavigationPoint ||
          point is IDeclaredElementNavigationPoint)
      {
        // Lifetime.Using ends the lifetime when the lambda returns, so the navigation command
        // begun inside covers only this one Navigate call.
        Lifetime.Using(lifetime =>
        {
          myCommandProcessorHost.BeginNavigationCommand(lifetime, "NavigationHost.SendNavigation");
          // if there is any pre-defined navigation point, we perform usual navigation
          point.Navigate(options);
        });
        return;
      }

      // The switch takes the first matching case, so the root point is matched before the general
      // solution-explorer point.
      switch (point)
      {
        case RiderSolutionExplorerRootNavigationPoint navigationPoint:
          // If the solution has no solution file, the path sent is "", and the view id still comes
          // from the solution item.
          myModel.NavigateToSolutionView(new RdSolutionViewNavigation(navigationPoint.Solution.SolutionFile?.Location.FullPath ?? "", myProjectModelViewHost.GetIdByItem(navigationPoint.Solution)));
          return;
        case RiderSolutionExplorerNavigationPoint navigationPoint:
          // A null ProjectItem also yields an empty path. The id lookup still receives that null
          // item.
          myModel.NavigateToSolutionView(new RdSolutionViewNavigation(navigationPoint.ProjectItem?.Location.FullPath ?? "", myProjectModelViewHost.GetIdByProjectModelElement(navigationPoint.ProjectItem)));
          return;
      }

      // Fallback for every other point type: the user sees a tooltip at the popup context given in
      // the options, and no navigation happens.
      myTooltipManager.Show(Strings.ThisNavigationIsNotImplementedYet_Text, options.PopupWindowContextSource);
    }
  }
}
