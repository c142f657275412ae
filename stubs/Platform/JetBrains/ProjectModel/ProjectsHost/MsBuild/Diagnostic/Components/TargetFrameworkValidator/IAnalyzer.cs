// Stand-in for the vendor platform's analyzer of the target framework validator: tells what a
// target framework of a project that cannot be built for needs.
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic.Components.TargetFrameworkValidator
{
  public interface IAnalyzer
  {
    ProjectLoadDiagnostic Validate(IProjectMark projectMark, TargetFrameworkId targetFramework);
  }
}
