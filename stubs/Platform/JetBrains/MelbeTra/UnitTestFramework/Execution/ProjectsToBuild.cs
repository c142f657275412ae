// Stand-in for the vendor platform's ProjectsToBuild: the projects that a launch builds before it runs their tests.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public sealed class ProjectsToBuild
  {
    public ProjectsToBuild(IReadOnlyCollection<IProject> projects, bool wholeSolution)
    {
      Projects = projects;
      WholeSolution = wholeSolution;
    }

    public IReadOnlyCollection<IProject> Projects { get; }
    public bool WholeSolution { get; }
  }
}
