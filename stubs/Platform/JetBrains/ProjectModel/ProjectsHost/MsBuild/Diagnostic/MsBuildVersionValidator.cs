// Stand-in for the vendor platform's MsBuildVersionValidator: the diagnostic of a project that the
// MSBuild it is loaded with is too old for.
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public static class MsBuildVersionValidator
  {
    public class MsBuildVersionDiagnostic : ProjectLoadWarning
    {
      public MsBuildVersionDiagnostic(IProjectMark projectMark, IBuildTool buildTool)
        : base(projectMark, $"Project '{projectMark.Name}' needs a newer MSBuild than {buildTool.Version} ({buildTool.ExePath})")
      {
      }
    }
  }
}
