/*
 * Builds the error diagnostic for a failing source generator, titled with the generator name and
 * carrying its message; like the compilation-failure diagnostic, it offers the RoslynRebootAction
 * action in the problems view.
 */
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.Rider.Model;
using JetBrains.Rider.Roslyn.Host.Resources;

namespace JetBrains.Rider.Roslyn.Host.ErrorsReporting
{
  public class RoslynSourceGeneratorsDiagnostic : Diagnostic
  {
    public RoslynSourceGeneratorsDiagnostic(string generator, string message)
    {
      Title = string.Format(Strings.RoslynErrorsReporting_SourceGeneratorError, generator);
      PresentableText = message;
      Subsystem = Strings.RoslynErrorsReporting_Subsystem;
      AttentionKind = DiagnosticAttentionKind.Error;
      this.AddAction(new RdProblemsViewAction("RoslynRebootAction", null, null));
    }
  }
}
