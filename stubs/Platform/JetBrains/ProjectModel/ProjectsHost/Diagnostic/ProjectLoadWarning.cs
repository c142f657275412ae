// Stand-in for the vendor platform's ProjectLoadWarning: the project was loaded, with a warning.
using JetBrains.ProjectModel.Features.Diagnostics;

namespace JetBrains.ProjectModel.ProjectsHost.Diagnostic
{
  public class ProjectLoadWarning : ProjectLoadDiagnostic
  {
    public ProjectLoadWarning(IProjectMark projectMark, string message)
      : base(projectMark, $"Project '{projectMark.Name}' loaded with warnings", message, DiagnosticAttentionKind.Warning)
    {
    }
  }
}
