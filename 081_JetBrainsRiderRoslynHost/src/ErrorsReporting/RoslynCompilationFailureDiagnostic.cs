/*
 * Builds the error diagnostic shown when a project's Roslyn compilation fails: the title names the
 * project, the body is the exception text, and a RoslynRebootAction action is attached for the
 * problems view.
 */
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.Rider.Model;
using JetBrains.Rider.Roslyn.Host.Resources;

namespace JetBrains.Rider.Roslyn.Host.ErrorsReporting
{
  public class RoslynCompilationFailureDiagnostic : Diagnostic
  {
    public RoslynCompilationFailureDiagnostic(string project, string exception)
    {
      Title = string.Format(Strings.RoslynErrorsReporting_Failure, project);
      PresentableText = exception;
      Subsystem = Strings.RoslynErrorsReporting_Subsystem;
      AttentionKind = DiagnosticAttentionKind.Error;
      this.AddAction(new RdProblemsViewAction("RoslynRebootAction", null, null));
    }
  }
}
