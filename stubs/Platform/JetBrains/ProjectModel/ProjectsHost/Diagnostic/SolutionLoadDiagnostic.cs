// Stand-in for the vendor platform's SolutionLoadDiagnostic: a problem that loading the solution met.
namespace JetBrains.ProjectModel.ProjectsHost.Diagnostic
{
  public abstract class SolutionLoadDiagnostic : JetBrains.ProjectModel.Features.Diagnostics.Diagnostic
  {
    protected SolutionLoadDiagnostic(ISolutionMark solutionMark) { SolutionMark = solutionMark; }

    public ISolutionMark SolutionMark { get; }
  }
}
