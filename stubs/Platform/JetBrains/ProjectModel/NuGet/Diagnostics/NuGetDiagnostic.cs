// Stand-in for the vendor platform's NuGetDiagnostic: a problem of the NuGet support (a restore, a
// package source, a package of a project).
using JetBrains.ProjectModel.Features.Diagnostics;

namespace JetBrains.ProjectModel.NuGet.Diagnostics
{
  public abstract class NuGetDiagnostic : Diagnostic
  {
    protected NuGetDiagnostic()
    {
      Subsystem = "NuGet";
    }
  }
}
