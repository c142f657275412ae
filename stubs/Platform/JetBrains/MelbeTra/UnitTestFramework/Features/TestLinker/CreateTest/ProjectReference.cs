// Stand-in for the vendor platform's ProjectReference: refers to a project of the solution.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  public class ProjectReference : IProjectReference
  {
    public ProjectReference(IProject project) { Project = project; }

    public IProject Project { get; }
  }
}
