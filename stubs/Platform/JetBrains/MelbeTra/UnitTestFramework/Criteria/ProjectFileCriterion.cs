// Stand-in for the vendor platform's ProjectFileCriterion: the tests declared in a project's file.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public sealed class ProjectFileCriterion : IUnitTestElementCriterion
  {
    public ProjectFileCriterion(IProjectFile projectFile) => ProjectFile = projectFile;

    public IProjectFile ProjectFile { get; }

    public override string ToString() => $"File {ProjectFile.Location}";
  }
}
