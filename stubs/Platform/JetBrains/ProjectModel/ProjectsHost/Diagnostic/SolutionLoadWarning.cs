// Stand-in for the vendor platform's SolutionLoadWarning: the solution was loaded, with a warning.
using JetBrains.ProjectModel.Features.Diagnostics;

namespace JetBrains.ProjectModel.ProjectsHost.Diagnostic
{
  public class SolutionLoadWarning : SolutionLoadDiagnostic
  {
    /// <summary>The start is the place in the solution file that the message is about (not shown here).</summary>
    public SolutionLoadWarning(ISolutionMark solutionMark, string message, int start = 0) : base(solutionMark)
    {
      Title = $"Solution '{solutionMark.Name}' loaded with warnings";
      PresentableText = message;
      Subsystem = "Project Model";
      AttentionKind = DiagnosticAttentionKind.Warning;
    }
  }
}
