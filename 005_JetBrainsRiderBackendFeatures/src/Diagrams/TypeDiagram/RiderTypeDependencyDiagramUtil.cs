/*
 * Shared helpers for type dependency diagrams. One opens a diagram from the selected project model
 * elements; the other resolves a CLR full name inside a PSI module to a type element.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Features.Diagrams.V2;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
  public static class RiderTypeDependencyDiagramUtil
  {
    public static void ShowDiagram([NotNull] IDataContext context, RdDiagramCreationSource source)
    {
      var projectModelElements = context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS);
      if (projectModelElements == null) return;
      // An empty selection does nothing, and a single project-to-module reference cancels the
      // whole request, not only that item.
      var containsProjectToModuleReferences = projectModelElements.OfType<IProjectToModuleReference>().Any();
      if (containsProjectToModuleReferences)
      {
        // Ignoring project to module references
        return;
      }

      // The provider hands the built graph to this callback, which shows it on the diagram host.
      context.GetComponent<RiderTypeDependencyDiagramProvider>().BuildTypeDependencyDiagram(projectModelElements, graph =>
      {
        context.GetComponent<DiagramHost>().ShowTypeDependencyDiagram(graph);
      }, source);
    }

    [CanBeNull]
    public static ITypeElement GetTypeElement([NotNull] ISolution solution, 
                                              [NotNull] string typeFullName, 
                                              [NotNull] string psiModuleName)
    {
      var psiModule = solution.PsiModules().GetById(psiModuleName);
      if (psiModule == null) return null;

      var psiSymbolScopes = solution.GetPsiServices().Symbols;
      // Returns null if the module id is unknown or if no type with that CLR name is in the
      // module's symbol scope.
      return psiSymbolScopes.GetSymbolScope(psiModule, false, false)
        .GetTypeElementByCLRName(typeFullName);
    }
  }
}
