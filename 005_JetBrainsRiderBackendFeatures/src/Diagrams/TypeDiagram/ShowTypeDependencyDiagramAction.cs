/*
 * Offers a menu action that builds a type dependency diagram for the project model elements
 * selected in the data context and shows it through DiagramHost, passing false as the provider's
 * final flag.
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
  [Action(typeof(Strings), "ShowTypeDependencyDiagramActionText")]
  public class ShowTypeDependencyDiagramAction : IExecutableAction
  {
    /// <summary>
    /// Availability depends only on an open solution, so the action can be enabled while Execute
    /// finds no elements and returns without doing anything.
    /// </summary>
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return context.GetData(ProjectModelDataConstants.SOLUTION) != null;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var projectModelElements = context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS);
      if (projectModelElements == null)
        return;
      if (projectModelElements.OfType<IProjectToModuleReference>().Any())
        return;

      context.GetComponent<TypeDependencyDiagramProvider>().BuildTypeDependenciesDiagram(projectModelElements, 
        graph =>
        {
          context.GetComponent<DiagramHost>().ShowTypeDependencyDiagram( graph);
        }, false);
    }
  }
}
