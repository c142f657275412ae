// Stand-in for the vendor platform's storage of the projects' settings: each project's shared layer
// is the file beside its project file (<project file>.DotSettings).
namespace JetBrains.ProjectModel.Settings.Storages
{
  [SolutionComponent]
  public class ProjectSettingsStorageComponent
  {
    public ProjectSettings GetProjectSettings(IProject project) =>
      new ProjectSettings(new ProjectSettingsStore(project.ProjectFileLocation.FullPath + ".DotSettings"));
  }
}
