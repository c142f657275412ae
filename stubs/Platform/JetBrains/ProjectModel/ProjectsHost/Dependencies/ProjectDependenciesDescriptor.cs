// Stand-in for the vendor platform's descriptor of a project's dependencies.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.ProjectsHost.Dependencies
{
  public sealed class ProjectDependenciesDescriptor
  {
    public ProjectDependenciesDescriptor(IReadOnlyList<ProjectDependency> rootDependencies) { RootDependencies = rootDependencies; }

    /// <summary>The dependencies that the project itself declares.</summary>
    public IReadOnlyList<ProjectDependency> RootDependencies { get; }
  }
}
