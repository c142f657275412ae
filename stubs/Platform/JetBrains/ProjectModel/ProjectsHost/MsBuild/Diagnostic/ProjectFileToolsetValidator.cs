// Stand-in for the vendor platform's ProjectFileToolsetValidator: the diagnostic of a project file
// that asks for another MSBuild tools version than the one it is loaded with.
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public static class ProjectFileToolsetValidator
  {
    public class ToolsetDiagnostic : ProjectLoadWarning
    {
      public ToolsetDiagnostic(IProjectMark projectMark, string requiredVersion, string usedVersion)
        : base(projectMark, $"Project '{projectMark.Name}' asks for MSBuild tools version {requiredVersion}; it is loaded with {usedVersion}")
      {
      }
    }
  }
}
