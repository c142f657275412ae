/*
 * A NuGet diagnostic for vulnerable packages. The title, text, attention level and actions come
 * from the caller, while the subsystem is fixed to the localized Security label.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.ProjectModel.NuGet.Diagnostics;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.NuGet.Vulnerabilities
{
  public class RiderNuGetVulnerablePackageDiagnostic : NuGetDiagnostic
  {
    public RiderNuGetVulnerablePackageDiagnostic(string title, string presentableText,
      DiagnosticAttentionKind attentionKind, List<IDiagnosticAction> actions)
    {
      Title = title;
      PresentableText = presentableText;
      AttentionKind = attentionKind;
      Actions = actions;
      // Fixed rather than passed in, so every instance is grouped under the security subsystem.
      Subsystem = Strings.Security;
    }
  }
}
