// Stand-in for the vendor platform's solution host: it finds the projects of the solution folder
// (the project files below it, but in bin and obj folders), has the MSBuild host load each (one
// it cannot load is kept among the unloaded projects) and adds it to the solution; reloading a
// project tells the change manager what changed in it.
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

    public SolutionHost(ISolution solution, ComponentContainer container, SolutionStructureContainer structure, SolutionHostSync sync,
      MsBuildProjectHost msBuildHost, ChangeManager changeManager, ILogger logger)
    {
      mySolution = solution;
      myMsBuildHost = msBuildHost;
      myChangeManager = changeManager;
      var folder = solution.SolutionDirectory;
      if (!folder.ExistsDirectory) return;
      foreach (var file in FindProjectFiles(folder.FullPath))
      {
        var mark = new ProjectMarkImpl(VirtualFileSystemPath.Parse(file, folder.InteractionContext));
        structure.Add(mark);
        try
        {
          container.Register(msBuildHost.LoadProject(mark));
          logger.Info($"Loaded project {mark}");
        }
        catch (Exception e)
        {
          logger.Warn($"Could not load project {mark}: {e.Message}");
          sync.UnloadedProjects.Add(new UnloadedProject(mark, e.Message));
        }
      }
    }

    public IProjectHost GetProjectHost(IProjectMark projectMark) => myMsBuildHost;

    public Task ReloadProjectAsync(IProjectMark projectMark, string reason)
    {
      if (mySolution.GetProjectByMark(projectMark) is ProjectImpl project)
        myChangeManager.OnProviderChanged(mySolution, new ProjectModelChange(null, ProjectModelChangeType.NONE).AddChild(project.Load()));
      return Task.CompletedTask;
    }

    private static IEnumerable<string> FindProjectFiles(string folder)
    {
      var found = Directory.EnumerateFiles(folder).Where(f => ourProjectExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
      var below = Directory.EnumerateDirectories(folder)
        .Where(d => !new[] { "bin", "obj" }.Contains(Path.GetFileName(d).ToLowerInvariant()) && !Path.GetFileName(d).StartsWith("."))
        .SelectMany(FindProjectFiles);
      return found.OrderBy(f => f).Concat(below);
    }
  }
}
