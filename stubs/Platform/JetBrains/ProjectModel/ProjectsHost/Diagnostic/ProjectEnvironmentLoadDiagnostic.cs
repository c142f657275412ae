// Stand-in for the vendor platform's ProjectEnvironmentLoadDiagnostic: the environment of this
// machine does not suit a project (an SDK of another version, say).
using JetBrains.ProjectModel.Features.Diagnostics;

namespace JetBrains.ProjectModel.ProjectsHost.Diagnostic
{
  public class ProjectEnvironmentLoadDiagnostic : ProjectLoadDiagnostic
  {
    public ProjectEnvironmentLoadDiagnostic(IProjectMark projectMark, string title, string message)
      : base(projectMark, title, message, DiagnosticAttentionKind.Warning)
    {
    }
  }
}
