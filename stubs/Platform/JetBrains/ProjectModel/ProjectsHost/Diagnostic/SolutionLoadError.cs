// Stand-in for the vendor platform's SolutionLoadError: loading the solution failed, for the reason
// its message gives.
using JetBrains.ProjectModel.Features.Diagnostics;

namespace JetBrains.ProjectModel.ProjectsHost.Diagnostic
{
  public class SolutionLoadError : SolutionLoadDiagnostic
  {
    /// <summary>The start is the place in the solution file that the message is about (not shown here).</summary>
    public SolutionLoadError(ISolutionMark solutionMark, string message, int start = 0) : base(solutionMark)
    {
      Title = $"Solution '{solutionMark.Name}' load failed";
      PresentableText = message;
      Subsystem = "Project Model";
      AttentionKind = DiagnosticAttentionKind.Error;
    }
  }
}
