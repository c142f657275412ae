// Stand-in for the vendor platform's NoMsBuildConnectionError: a project could not be loaded, as the
// connection to MSBuild was lost.
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic
{
  public class NoMsBuildConnectionError : ProjectLoadError
  {
    public NoMsBuildConnectionError(IProjectMark projectMark, IBuildTool buildTool)
      : base(projectMark, $"Project '{projectMark.Name}' could not be loaded: the connection to MSBuild ({buildTool.ExePath}) was lost")
    {
    }
  }
}
