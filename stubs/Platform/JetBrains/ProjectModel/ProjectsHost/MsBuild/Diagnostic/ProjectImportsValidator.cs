// Stand-in for the vendor platform's ProjectImportsValidator: the diagnostic of a project that
// imports a file that is not there.
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public static class ProjectImportsValidator
  {
    public class MissingProjectImportDiagnostic : ProjectLoadError
    {
      public MissingProjectImportDiagnostic(IProjectMark projectMark, VirtualFileSystemPath import)
        : base(projectMark, $"Project '{projectMark.Name}' imports '{import}', which is not found")
      {
      }
    }
  }
}
