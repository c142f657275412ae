// Stand-in for the vendor platform's settings of a project: read from, and written to, the project's
// shared layer.
namespace JetBrains.ProjectModel.Settings.Storages
{
  public sealed class ProjectSettings
  {
    private readonly ProjectSettingsStore myStore;

    public ProjectSettings(ProjectSettingsStore store) { myStore = store; }

    public JetBrains.Application.Settings.IContextBoundSettingsStore ContextForRead => myStore;

    public JetBrains.Application.Settings.IContextBoundSettingsStore BindForWritingToProjectShared() => myStore;
  }
}
