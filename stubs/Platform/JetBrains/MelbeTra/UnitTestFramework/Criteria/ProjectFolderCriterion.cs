// Stand-in for the vendor platform's ProjectFolderCriterion: the tests declared under a project's
// folder (a project, for the project itself).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public sealed class ProjectFolderCriterion : IUnitTestElementCriterion
  {
    public ProjectFolderCriterion(IProjectFolder projectFolder) => ProjectFolder = projectFolder;

    public IProjectFolder ProjectFolder { get; }

    public override string ToString() => $"Folder {ProjectFolder.Location}";
  }
}
