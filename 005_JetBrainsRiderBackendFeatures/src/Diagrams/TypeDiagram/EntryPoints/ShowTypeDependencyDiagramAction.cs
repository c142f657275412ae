/*
 * Registers three menu actions with the same label and icon that differ only in the creation
 * source they report: Solution Explorer, the usage view context menu and the Inspect This context
 * menu. The shared abstract base enables each action while the context holds a solution. On
 * execution it passes the context and the subclass's source to the common diagram-opening helper.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.EntryPoints
{
  [Action(typeof(Strings), nameof(Strings.ShowTypeDependencyDiagramActionText), Icon = typeof(FeaturesEnvironmentThemedIcons.TypeLayoutAlt))]
  public class ShowTypeDependencyDiagramSolutionExplorerAction : ShowTypeDependencyDiagramAction
  {
    protected override RdDiagramCreationSource Source => RdDiagramCreationSource.SolutionExplorer;
  }

  [Action(typeof(Strings), nameof(Strings.ShowTypeDependencyDiagramActionText), Icon = typeof(FeaturesEnvironmentThemedIcons.TypeLayoutAlt))]
  public class ShowTypeDependencyDiagramUsageViewContextMenuAction : ShowTypeDependencyDiagramAction
  {
    protected override RdDiagramCreationSource Source => RdDiagramCreationSource.UsageViewCtxMenu;
  }

  [Action(typeof(Strings), nameof(Strings.ShowTypeDependencyDiagramActionText), Icon = typeof(FeaturesEnvironmentThemedIcons.TypeLayoutAlt))]
  public class ShowTypeDependencyDiagramInspectThisContextMenuAction : ShowTypeDependencyDiagramAction
  {
    protected override RdDiagramCreationSource Source => RdDiagramCreationSource.InspectThisCtxMenu;
  }

  public abstract class ShowTypeDependencyDiagramAction : IExecutableAction
  {
    /// <summary>
    /// Each subclass supplies this value. It only labels where the request came from and is passed
    /// through unchanged.
    /// </summary>
    protected abstract RdDiagramCreationSource Source { get; }
    
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      // Only the presence of a solution is checked; the presentation and the next update handler
      // are left untouched.
      return context.GetData(ProjectModelDataConstants.SOLUTION) != null;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      RiderTypeDependencyDiagramUtil.ShowDiagram(context, Source);
    }
  }
}
