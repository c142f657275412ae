// Stand-in for the vendor platform's IProjectToModuleReference: a project's reference to a module
// (an assembly, a project or a package).
namespace JetBrains.ProjectModel
{
  public interface IProjectToModuleReference
  {
  }
}
