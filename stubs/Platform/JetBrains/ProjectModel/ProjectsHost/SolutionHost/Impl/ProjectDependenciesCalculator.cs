// Stand-in for the vendor platform's ProjectDependenciesCalculator: the projects that each project
// of the solution references (its ProjectReference items, resolved to the solution's projects).
using System;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  [SolutionComponent]
  public class ProjectDependenciesCalculator
  {
    private readonly ISolution mySolution;

    public ProjectDependenciesCalculator(ISolution solution) { mySolution = solution; }

    public ProjectDependenciesCalculatorDescriptor GetDependenciesDescriptor(IProject project) =>
      new ProjectDependenciesCalculatorDescriptor(((project as ProjectImpl)?.ProjectReferences ?? Array.Empty<JetBrains.Util.VirtualFileSystemPath>())
        .Select(path => path.FullPath)
        .Select(path => new ProjectToProjectReference(path, mySolution.GetAllProjects().FirstOrDefault(p => p.ProjectFileLocation.FullPath == path)))
        .ToList());
  }
}
