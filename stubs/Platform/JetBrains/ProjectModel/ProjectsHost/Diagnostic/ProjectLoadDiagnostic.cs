// Stand-in for the vendor platform's ProjectLoadDiagnostic: a problem that loading a project of the
// solution met.
using JetBrains.ProjectModel.Features.Diagnostics;

namespace JetBrains.ProjectModel.ProjectsHost.Diagnostic
{
  public abstract class ProjectLoadDiagnostic : JetBrains.ProjectModel.Features.Diagnostics.Diagnostic
  {
    protected ProjectLoadDiagnostic(IProjectMark projectMark, string title, string message, DiagnosticAttentionKind attentionKind)
    {
      ProjectMark = projectMark;
      Title = title;
      PresentableText = message;
      Subsystem = "Project Model";
      AttentionKind = attentionKind;
    }

    public IProjectMark ProjectMark { get; }
  }
}
