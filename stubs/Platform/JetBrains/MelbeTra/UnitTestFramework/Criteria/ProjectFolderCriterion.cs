// Stand-in for the vendor platform's ProjectFolderCriterion: the tests declared under a project's folder (a project, for the project itself).
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public sealed class ProjectFolderCriterion : IUnitTestElementCriterion
  {
    public ProjectFolderCriterion(IProjectFolder projectFolder) => ProjectFolder = projectFolder;

    public IProjectFolder ProjectFolder { get; }

    public bool Matches(IUnitTestElement element) => Equals(element.Project, ProjectFolder as IProject ?? ProjectFolder.GetProject());

    public override string ToString() => ProjectFolder is IProject project ? project.Name : $"Folder {ProjectFolder.Location}";
  }
}
