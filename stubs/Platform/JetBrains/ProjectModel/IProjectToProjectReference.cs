// Stand-in for the vendor platform's IProjectToProjectReference: a project's reference to another
// project of the solution.
namespace JetBrains.ProjectModel
{
  public interface IProjectToProjectReference : IProjectToModuleReference
  {
    /// <summary>The referenced project, null when the solution does not hold it.</summary>
    IProject ResolveResult();
    /// <summary>The project that holds the reference.</summary>
    IProject GetProject();
  }
}
