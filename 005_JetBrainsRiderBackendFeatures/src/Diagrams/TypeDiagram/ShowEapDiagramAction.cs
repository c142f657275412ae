/*
 * Offers a menu action that is enabled only when a solution is open and builds a type dependency
 * diagram from the whole solution. The resulting graph goes to DiagramHost for display. It matches
 * ShowTypeDependencyDiagramAction except for its input and the true flag passed to the provider.
 */
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Features.Diagrams.V2;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
  [Action(typeof(Strings), "ShowTypeDependencyDiagramEapActionText")]
  public class ShowEapDiagramAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return context.GetData(ProjectModelDataConstants.SOLUTION) != null;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      // Wraps the solution itself as the element set, so the diagram starts from the entire
      // solution instead of the current selection.
      var projectModelElements = context.GetData(ProjectModelDataConstants.SOLUTION).ToProjectModelElementsDataConstant();
      if (projectModelElements == null)
        return;
      // If any module reference is among the elements, the action stops without building anything.
      if (projectModelElements.OfType<IProjectToModuleReference>().Any())
        return;

      context.GetComponent<TypeDependencyDiagramProvider>().BuildTypeDependenciesDiagram(projectModelElements, 
        graph =>
        {
          context.GetComponent<DiagramHost>().ShowTypeDependencyDiagram(graph);
        }, true);
    }
  }
}
