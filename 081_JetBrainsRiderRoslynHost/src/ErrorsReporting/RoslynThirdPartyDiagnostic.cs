/*
 * Turns an RdThirdPartyError into an error diagnostic. The title template depends on the cause and
 * is filled with the error's source, and the body is the message, a blank line, then the details.
 */
using System;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.Roslyn.Host.Models;
using JetBrains.Rider.Roslyn.Host.Resources;

namespace JetBrains.Rider.Roslyn.Host.ErrorsReporting
{
  public class RoslynThirdPartyDiagnostic : Diagnostic
  {
    public RoslynThirdPartyDiagnostic(RdThirdPartyError error)
    {
      string titleFormat;
      switch (error.Cause)
      {
        case RdThirdPartyErrorCause.AssemblyLoadingError:
          titleFormat = Strings.RoslynErrorsReporting_AssemblyLoadingError;
          break;
        case RdThirdPartyErrorCause.ProviderInstantiationError:
          titleFormat = Strings.RoslynErrorsReporting_ProviderInstantiationError;
          break;
        // Any other cause throws, so a new RdThirdPartyErrorCause value needs its own case here
        // before it can be reported.
        default:
          throw new ArgumentOutOfRangeException("Cause", error.Cause, "Unexpected error cause");
      }

      Title = string.Format(titleFormat, error.Source);
      // Two newlines leave one empty line between message and details, even when details are
      // empty.
      PresentableText = error.Message + Environment.NewLine + Environment.NewLine + error.Details;
      Subsystem = Strings.RoslynErrorsReporting_Subsystem;
      AttentionKind = DiagnosticAttentionKind.Error;
    }
  }
}
