// Stand-in for the vendor platform's access to the store of resolved references, and the references
// of a project resolved through it (they resolve by their project files).
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  public static class ModuleReferencesResolveStoreEx
  {
    public static IModuleReferencesResolveStore GetInstance(IProject project) => project.GetComponent<ModuleReferencesResolveStore>();

    public static IProject ResolveResult(this IProjectToProjectReference reference, IModuleReferencesResolveStore store) => reference.ResolveResult();

    /// <summary>Whether the reference's project is still in its solution.</summary>
    public static bool IsValid(this IProjectToProjectReference reference) => reference.GetProject()?.IsValid() == true;

    /// <summary>The references of the project to other projects.</summary>
    public static IEnumerable<IProjectToProjectReference> GetAllModuleReferences(this IProject project) => project.GetProjectReferences(null);
  }
}
