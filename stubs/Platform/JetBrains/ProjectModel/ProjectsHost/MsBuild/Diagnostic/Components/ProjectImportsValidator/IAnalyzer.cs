// Stand-in for the vendor platform's analyzer of the project imports validator: tells what an
// import of a project that was not found needs.
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic.Components.ProjectImportsValidator
{
  public interface IAnalyzer
  {
    ProjectLoadDiagnostic Validate(IProjectMark projectMark, VirtualFileSystemPath path);
  }
}
