// Stand-in for the vendor platform's NoMsBuildStartupError: a project could not be loaded, as MSBuild
// did not start.
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public class NoMsBuildStartupError : ProjectLoadError
  {
    public NoMsBuildStartupError(IProjectMark projectMark, IBuildTool buildTool)
      : base(projectMark, $"Project '{projectMark.Name}' could not be loaded: MSBuild ({buildTool.ExePath}) did not start")
    {
    }
  }
}
