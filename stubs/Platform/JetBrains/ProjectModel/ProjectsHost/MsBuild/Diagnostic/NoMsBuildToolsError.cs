// Stand-in for the vendor platform's NoMsBuildToolsError: a project could not be loaded, as no MSBuild
// is found on this machine.
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public class NoMsBuildToolsError : ProjectLoadError
  {
    public NoMsBuildToolsError(IProjectMark projectMark)
      : base(projectMark, $"Project '{projectMark.Name}' could not be loaded: no MSBuild is found on this machine")
    {
    }
  }
}
