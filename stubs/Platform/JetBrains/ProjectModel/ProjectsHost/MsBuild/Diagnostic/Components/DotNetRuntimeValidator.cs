// Stand-in for the vendor platform's DotNetRuntimeValidator: the diagnostic of a project that needs
// .NET, which this machine does not have.
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic.Components
{
  public static class DotNetRuntimeValidator
  {
    public class DotNetCoreNotFoundDiagnostic : MissingComponentDiagnostic
    {
      public DotNetCoreNotFoundDiagnostic(IProjectMark projectMark) : base(projectMark, ".NET")
      {
      }
    }
  }
}
