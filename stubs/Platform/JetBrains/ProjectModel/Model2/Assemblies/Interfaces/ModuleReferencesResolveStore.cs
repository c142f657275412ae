// Stand-in for the vendor platform's store of resolved references: the references between projects
// resolve by their project files (see ProjectReferencesEx), so it keeps nothing of its own.
namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  [SolutionComponent]
  public class ModuleReferencesResolveStore : IModuleReferencesResolveStore
  {
  }
}
