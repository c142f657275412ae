// Stand-in for the vendor platform's MissingComponentDiagnostic: a project needs a component (an SDK,
// a tool) that this machine does not have.
using JetBrains.ProjectModel.Features.Diagnostics;

namespace JetBrains.ProjectModel.ProjectsHost.Diagnostic
{
  public class MissingComponentDiagnostic : ProjectLoadDiagnostic
  {
    public MissingComponentDiagnostic(IProjectMark projectMark, string component)
      : base(projectMark, $"{component} is not found", $"Project '{projectMark.Name}' needs {component}, which is not found on this machine", DiagnosticAttentionKind.Error)
    {
      Component = component;
    }

    public string Component { get; }
  }
}
