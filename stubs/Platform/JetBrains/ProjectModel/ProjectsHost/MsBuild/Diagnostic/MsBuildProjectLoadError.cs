// Stand-in for the vendor platform's MsBuildProjectLoadError: an error that MSBuild gave loading a project, with its
// place and code.
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public class MsBuildProjectLoadError : ProjectLoadError
  {
    public MsBuildProjectLoadError(IProjectMark projectMark, RdLoadError error) : base(projectMark, error.ToString())
    {
    }
  }
}
