// Stand-in for the vendor platform's import of an MSBuild evaluation: a project file that the
// evaluated project imported.
namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  public sealed class MsBuildProjectImport
  {
    public MsBuildProjectImport(string importedProjectPath) { ImportedProjectPath = importedProjectPath; }

    public string ImportedProjectPath { get; }
  }
}
