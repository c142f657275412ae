// Stand-in for the vendor platform's ProjectLoadError: the project could not be loaded, for the
// reason its message gives.
using JetBrains.ProjectModel.Features.Diagnostics;

namespace JetBrains.ProjectModel.ProjectsHost.Diagnostic
{
  public class ProjectLoadError : ProjectLoadDiagnostic
  {
    public ProjectLoadError(IProjectMark projectMark, string message)
      : base(projectMark, $"Project '{projectMark.Name}' load failed", message, DiagnosticAttentionKind.Error)
    {
    }
  }
}
