// Stand-in for the vendor platform's SolutionHostSync: the solution host's state of its projects,
// with the project files that it could not load.
using System.Collections.Generic;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  [SolutionComponent]
  public class SolutionHostSync
  {
    public SolutionHostSync(ISolution solution) { UnloadedProjects = (solution as SolutionElement)?.UnloadedProjectFiles ?? new List<string>(); }

    public IReadOnlyCollection<string> UnloadedProjects { get; }
  }
}
