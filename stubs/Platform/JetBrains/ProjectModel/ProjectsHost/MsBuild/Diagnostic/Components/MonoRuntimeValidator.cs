// Stand-in for the vendor platform's MonoRuntimeValidator: the diagnostic of a project that needs
// Mono, which this machine does not have.
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic.Components
{
  public static class MonoRuntimeValidator
  {
    public class MonoNotFoundDiagnostic : MissingComponentDiagnostic
    {
      public MonoNotFoundDiagnostic(IProjectMark projectMark) : base(projectMark, "Mono")
      {
      }
    }
  }
}
