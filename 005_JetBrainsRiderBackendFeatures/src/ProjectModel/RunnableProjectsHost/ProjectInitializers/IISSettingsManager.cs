/*
 * Reads and writes the per-project IIS switch through the project settings storage component, so
 * each project keeps its own value.
 */
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Settings.Storages;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.ProjectInitializers
{
  [SolutionComponent]
  public class IISSettingsManager
  {
    private readonly ProjectSettingsStorageComponent myProjectSettingsStorage;

    public IISSettingsManager(ProjectSettingsStorageComponent projectSettingsStorage)
    {
      myProjectSettingsStorage = projectSettingsStorage;
    }

    public bool SkipFor(IProject project)
    {
      // Reads through the combined read context, so the value comes from whichever layer holds it,
      // or the false default.
      return myProjectSettingsStorage.GetProjectSettings(project).ContextForRead
        .GetValue((IISSettings v) => v.SkipGenerateApplicationHostConfig);
    }
    
    public void Update(IProject project, bool skip)
    {
      var settings = myProjectSettingsStorage.GetProjectSettings(project);
      // Writes into the project's shared settings layer rather than a personal one.
      settings.BindForWritingToProjectShared().SetValue((IISSettings v) => v.SkipGenerateApplicationHostConfig, skip);
    }
  }
}
