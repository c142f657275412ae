// Stand-in for the vendor platform's MSBuild project host: it loads a project from its project
// file and edits project files; the edit is written when it ends.
using System;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  [SolutionComponent]
  public class MsBuildProjectHost : IProjectHost
  {
    private readonly ISolution mySolution;

    public MsBuildProjectHost(ISolution solution) { mySolution = solution; }

    public IProject LoadProject(IProjectMark mark) => new ProjectImpl(mySolution, mark);

    public void EditProject(IProjectMark mark, Action<MsBuildProjectModelSession> edit)
    {
      var session = new MsBuildProjectModelSession();
      edit(session);
      session.Save();
    }
  }
}
