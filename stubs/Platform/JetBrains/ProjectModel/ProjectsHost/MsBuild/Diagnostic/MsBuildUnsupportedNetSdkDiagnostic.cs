// Stand-in for the vendor platform's MsBuildUnsupportedNetSdkDiagnostic: MSBuild's error that the
// .NET SDK does not support a project's target framework.
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public class MsBuildUnsupportedNetSdkDiagnostic : ProjectLoadError
  {
    public MsBuildUnsupportedNetSdkDiagnostic(IProjectMark projectMark, RdLoadError error) : base(projectMark, error.ToString())
    {
    }
  }
}
