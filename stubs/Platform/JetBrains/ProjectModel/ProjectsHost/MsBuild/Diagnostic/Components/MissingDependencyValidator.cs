// Stand-in for the vendor platform's MissingDependencyValidator: the diagnostic of a project that
// needs a dependency of its build, which this machine does not have.
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic.Components
{
  public static class MissingDependencyValidator
  {
    public class MissingDependencyDiagnostic : MissingComponentDiagnostic
    {
      public MissingDependencyDiagnostic(IProjectMark projectMark) : base(projectMark, "a dependency of the project's build")
      {
      }
    }
  }
}
