// Stand-in for the vendor platform's ProjectDependenciesManager: the dependencies of each project of
// the solution (the packages that its project file references).
using System.Linq;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.ProjectModel.ProjectsHost.Dependencies
{
  [SolutionComponent]
  public class ProjectDependenciesManager
  {
    /// <summary>The project's dependencies, null for a project that the project model did not read.</summary>
    public ProjectDependenciesDescriptor GetDescriptor(IProject project) =>
      project is ProjectImpl impl ? new ProjectDependenciesDescriptor(impl.PackageReferences.Select(p => new ProjectDependency(p)).ToList()) : null;
  }
}
