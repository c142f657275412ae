// Stand-in for the vendor platform's ISolutionHost: the loading of the solution's projects.
using System.Threading.Tasks;


namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface ISolutionHost
  {
    IProjectHost GetProjectHost(IProjectMark projectMark);

    /// <summary>Holds off the reloads that file changes start by themselves while the lifetime lasts.</summary>
    void SuspendAsyncProjectsReloading(JetBrains.Lifetimes.Lifetime lifetime);

    /// <summary>Reads the project anew; the project model tells of what changed.</summary>
    Task ReloadProjectAsync(IProjectMark projectMark, string reason = null);

    /// <summary>Reads the projects anew; the project model tells of what changed.</summary>
    Task ReloadProjectsAsync(System.Collections.Generic.IReadOnlyList<IProjectMark> projectMarks, string reason = null);

    /// <summary>Reads the solution's projects anew.</summary>
    Task ReloadSolution();

    Task ReloadSolutionAndAllProjects();

    /// <summary>How long the reloads of projects took so far.</summary>
    System.TimeSpan GetTotalReloadsTime();

    /// <summary>Adds the project (or solution folder) to the solution file, in the parent solution folder where one is named; its mark.</summary>
    IProjectMark AddProject(SolutionStructure.SolutionDefinitions.ProjectDefinitionDescriptor descriptor, IProjectMark parent);

    /// <summary>Gives the project its new name and project file (relative to the solution's folder) in the solution file; its mark under the new name.</summary>
    IProjectMark RenameProject(IProjectMark projectMark, string name, string path);

    /// <summary>Takes the project (or solution folder) out of the solution file and the solution.</summary>
    void RemoveProject(IProjectMark projectMark);

    /// <summary>Runs the action with the host of the item's project, the project's mark and the item.</summary>
    void ExecuteHost(IProjectItem item, System.Action<IProjectHost, IProjectMark, IProjectItem> action)
    {
      if (item.GetProject()?.GetProjectMark() is { } projectMark)
        action(GetProjectHost(projectMark), projectMark, item);
    }
  }
}
