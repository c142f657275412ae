// Stand-in for the vendor platform's MsBuildProjectLoadWarning: a warning that MSBuild gave loading a project, with its
// place and code.
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public class MsBuildProjectLoadWarning : ProjectLoadWarning
  {
    public MsBuildProjectLoadWarning(IProjectMark projectMark, RdLoadError error) : base(projectMark, error.ToString())
    {
    }
  }
}
