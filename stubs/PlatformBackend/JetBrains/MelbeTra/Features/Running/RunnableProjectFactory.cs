// Stand-in for the vendor platform's RunnableProjectFactory: the runnable projects of a project, as
// the runnable-project providers make them (through the host that publishes them), the icon of a
// project, and the full path a runnable project names a project by.
using System.Collections.Generic;
using JetBrains.ProjectModel.Resources;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Features.Running
{
  [SolutionComponent]
  public class RunnableProjectFactory
  {
    private readonly RunnableProjectsHost myHost;

    public RunnableProjectFactory(RunnableProjectsHost host) { myHost = host; }

    public IList<RunnableProject> CreateRunnableProjects(IProject project) => myHost.CreateRunnableProjects(project);

    public IconId GetProjectIcon(IProject project) => ProjectModelThemedIcons.Project.Id;

    /// <summary>The project's name with the solution folders that hold it (the stand-in's projects hang under none).</summary>
    public static string GetProjectFullPath(IProject project) => project.Name;
  }
}
