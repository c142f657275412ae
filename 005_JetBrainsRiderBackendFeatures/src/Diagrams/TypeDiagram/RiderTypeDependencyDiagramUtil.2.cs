/*
 * Helpers shared by the diagram entry points and handlers. ShowDiagram builds a diagram from the
 * selected project model elements and shows it through DiagramHost. GetTypeElement resolves a type
 * from its CLR full name and PSI module id.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.DataContext;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Features.Diagrams.V2;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;
using System.Linq;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
  public static class RiderTypeDependencyDiagramUtil
  {
    public static void ShowDiagram([NotNull] IDataContext context)
    {
      var projectModelElements = context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS);
      if (projectModelElements == null) return;
      // If the selection contains any project-to-module reference, nothing is shown, even when
      // other elements are selected as well.
      if (projectModelElements.OfType<IProjectToModuleReference>().Any()) return;

      var diagramProvider = context.GetComponent<RiderTypeDependencyDiagramProvider>();
      var popupWindowContextSource = context.GetData(UIDataConstants.PopupWindowContextSource);
      // The provider receives a callback that shows the built graph instead of returning it. The
      // popup window context source is passed along with it.
      diagramProvider.BuildTypeDependencyDiagram(projectModelElements,
                                                 graph => context.GetComponent<DiagramHost>()
                                                                 .ShowTypeDependencyDiagram(graph), popupWindowContextSource);
    }

    [CanBeNull]
    public static ITypeElement GetTypeElement([NotNull] ISolution solution, [NotNull] string typeFullName, [NotNull] string psiModuleName)
    {
      var psiModule = solution.PsiModules().GetById(psiModuleName);
      if (psiModule == null) return null;
      // Returns null when no module has that id. Otherwise the CLR name is looked up in that
      // module's symbol scope.
      return solution.GetPsiServices().Symbols.GetSymbolScope(psiModule, false, false).GetTypeElementByCLRName(typeFullName);
    }
  }
}
