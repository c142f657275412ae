// Stand-in for the vendor platform's solution host: it keeps the structure of the solution's
// projects (those the solution loaded from its folder, and those it could not load, among the
// unloaded projects); reloading a project tells the change manager what changed in it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.changes;
using JetBrains.Application.Components;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  [SolutionComponent]
  public class SolutionHost : ISolutionHost
  {
    private static readonly string[] ourProjectExtensions = { ".sqlproj", ".csproj", ".vbproj", ".fsproj" };
    private readonly ISolution mySolution;
    private readonly MsBuildProjectHost myMsBuildHost;
    private readonly ChangeManager myChangeManager;

    public SolutionHost(ISolution solution, SolutionStructureContainer structure, SolutionHostSync sync, MsBuildProjectHost msBuildHost,
      ChangeManager changeManager)
    {
      mySolution = solution;
      myMsBuildHost = msBuildHost;
      myChangeManager = changeManager;
      // The solution loaded its projects before its components were created.
      foreach (var project in solution.GetAllProjects().OfType<ProjectImpl>()) structure.Add(project.ProjectMark);
      foreach (var unloaded in (solution as SolutionElement)?.UnloadedProjects ?? new List<UnloadedProject>())
      {
        structure.Add(unloaded.ProjectMark);
        sync.UnloadedProjects.Add(unloaded);
      }
    }

    public IProjectHost GetProjectHost(IProjectMark projectMark) => myMsBuildHost;

    /// <summary>What the solution host is in the middle of changing (a rename of the solution's items).</summary>
    public SolutionHostModificationEvents ModificationEvents { get; } = new SolutionHostModificationEvents();

    public Task ReloadProjectAsync(IProjectMark projectMark, string reason = null)
    {
      if (mySolution.GetProjectByMark(projectMark) is ProjectImpl project)
        myChangeManager.OnProviderChanged(mySolution, new ProjectModelChange(null, ProjectModelChangeType.NONE).AddChild(project.Load()));
      return Task.CompletedTask;
    }
  }
}
