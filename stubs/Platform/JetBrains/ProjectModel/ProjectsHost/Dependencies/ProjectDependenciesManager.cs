// Stand-in for the vendor platform's ProjectDependenciesManager: the dependencies of each project of
// the solution.
namespace JetBrains.ProjectModel.ProjectsHost.Dependencies
{
  [SolutionComponent]
  public class ProjectDependenciesManager
  {
  }
}
