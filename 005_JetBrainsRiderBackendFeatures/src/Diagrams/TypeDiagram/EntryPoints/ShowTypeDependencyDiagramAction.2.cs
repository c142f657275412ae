/*
 * Offers the same diagram as a menu action. The action is enabled whenever a solution is present,
 * and running it hands the data context to ShowDiagram.
 */
using JetBrains.Rider.Backend.Resources;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram;
using JetBrains.MelbeTra.Feature.Services.Resources;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.EntryPoints
{
  [Action(typeof(Strings), "ShowTypeDependencyDiagramActionText", Icon = typeof(FeaturesEnvironmentThemedIcons.TypeLayoutAlt))]
  public class ShowTypeDependencyDiagramAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      // Returning false disables the action. nextUpdate is never called, so this check alone
      // decides.
      return solution != null;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      // nextExecute is not called. ShowDiagram's own checks decide whether a diagram opens.
      RiderTypeDependencyDiagramUtil.ShowDiagram(context);
    }
  }
}
