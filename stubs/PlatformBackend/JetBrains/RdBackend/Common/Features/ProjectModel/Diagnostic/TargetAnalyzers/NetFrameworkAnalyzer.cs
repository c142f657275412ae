// Stand-in for the vendor platform's NetFrameworkAnalyzer: the diagnostics of a project whose .NET
// Framework this machine cannot build for.
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic.TargetAnalyzers
{
  public static class NetFrameworkAnalyzer
  {
    public class ClientProfileDiagnostic : MissingComponentDiagnostic
    {
      public ClientProfileDiagnostic(IProjectMark projectMark) : base(projectMark, ".NET Framework Client Profile")
      {
      }
    }

    public class TargetFrameworkDiagnostic : MissingComponentDiagnostic
    {
      public TargetFrameworkDiagnostic(IProjectMark projectMark, TargetFrameworkId targetFramework)
        : base(projectMark, $"the targeting pack of {targetFramework}")
      {
      }
    }
  }
}
