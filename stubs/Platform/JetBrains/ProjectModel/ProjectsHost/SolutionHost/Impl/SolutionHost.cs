// Stand-in for the vendor platform's solution host: it keeps the structure of the solution's
// projects (those the solution loaded from its folder, and those it could not load, among the
// unloaded projects); reloading projects reads their files anew through the reload executor (on the
// main thread, as the product's executor asks) and tells the change manager what changed in them. It
// keeps how long its reloads took. It hands the solution's configurations to the IDE and keeps the
// active one that the IDE chooses in the solution's mark; it writes the solution's structure back
// into its solution file. It tells the sync listeners of the projects that it reloaded or removed.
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
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.RiderFramework.BuildSystem;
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
    private readonly ProjectHostReloadTaskExecutor myReloadExecutor;
    private readonly SolutionStructureContainer myStructure;
    private readonly IEnumerable<SolutionHostSyncListener> mySyncListeners;
    private TimeSpan myTotalReloadsTime;

    public SolutionHost(ISolution solution, SolutionStructureContainer structure, SolutionHostSync sync, MsBuildProjectHost msBuildHost,
      ChangeManager changeManager, ProjectHostReloadTaskExecutor reloadExecutor, Lifetime lifetime,
      IEnumerable<DefaultActiveConfigurationManager> activeConfigurationManagers, IEnumerable<IRemoteConfigurationManager> remoteConfigurationManagers,
      IEnumerable<SolutionHostSyncListener> syncListeners)
    {
      mySolution = solution;
      mySyncListeners = syncListeners;
      myMsBuildHost = msBuildHost;
      myChangeManager = changeManager;
      myReloadExecutor = reloadExecutor;
      myStructure = structure;
      // The solution loaded its projects before its components were created.
      foreach (var project in solution.GetAllProjects().OfType<ProjectImpl>()) structure.Add(project.ProjectMark);
      foreach (var unloaded in (solution as SolutionElement)?.UnloadedProjects ?? new List<UnloadedProject>())
      {
        structure.Add(unloaded.ProjectMark);
        sync.UnloadedProjects.Add(unloaded);
      }

      var mark = solution.GetSolutionMark();
      if (mark == null) return;
      foreach (var manager in activeConfigurationManagers)
      {
        manager.ActiveConfigurationAndPlatform.Value = mark.ActiveConfigurationAndPlatform;
        manager.ActiveConfigurationAndPlatform.Change.Advise(lifetime, args => mark.ActiveConfigurationAndPlatform = args.New);
      }
      foreach (var manager in remoteConfigurationManagers)
        manager.UpdateRemoteActiveConfiguration(mark.ConfigurationAndPlatformStore, mark.ActiveConfigurationAndPlatform);
    }

    public IProjectHost GetProjectHost(IProjectMark projectMark) => myMsBuildHost;

    /// <summary>This host reloads projects only when asked, so there is nothing to hold off.</summary>
    public void SuspendAsyncProjectsReloading(JetBrains.Lifetimes.Lifetime lifetime) { }

    /// <summary>What the solution host is in the middle of changing (a rename of the solution's items).</summary>
    public SolutionHostModificationEvents ModificationEvents { get; } = new SolutionHostModificationEvents();

    public Task ReloadProjectAsync(IProjectMark projectMark, string reason = null) =>
      Reload(mySolution.GetProjectByMark(projectMark) is ProjectImpl project ? new[] { project } : Array.Empty<ProjectImpl>());

    public Task ReloadProjectsAsync(IReadOnlyList<IProjectMark> projectMarks, string reason = null) =>
      Reload(projectMarks.Select(mark => mySolution.GetProjectByMark(mark)).OfType<ProjectImpl>().ToList());

    /// <summary>Reads the solution's projects anew.</summary>
    public Task ReloadSolution() => Reload(mySolution.GetAllProjects().OfType<ProjectImpl>().ToList());

    public Task ReloadSolutionAndAllProjects() => Reload(mySolution.GetAllProjects().OfType<ProjectImpl>().ToList());

    /// <summary>How long the reloads of projects took so far.</summary>
    public TimeSpan GetTotalReloadsTime() => myTotalReloadsTime;

    public IProjectMark AddProject(ProjectDefinitionDescriptor descriptor, IProjectMark parent)
    {
      var solution = (SolutionElement)mySolution;
      var solutionMark = (SolutionMark)solution.SolutionMark;
      IProject added;
      if (descriptor.TypeGuid == ProjectTypesGuid.SolutionFolder)
        added = solution.AddSolutionFolder(descriptor.Name, descriptor.ProjectGuid);
      else
      {
        var relative = System.IO.Path.GetRelativePath(solutionMark.Directory.FullPath, descriptor.Location.FullPath).Replace('/', '\\');
        var definition = new ProjectDefinition(descriptor.TypeGuid, descriptor.Name, relative, descriptor.ProjectGuid);
        solutionMark.Definition.Projects.Add(definition);
        var project = new ProjectImpl(mySolution, new ProjectMark(descriptor.Name, descriptor.Location, descriptor.ProjectGuid) { Definition = definition });
        mySolution.GetAllProjects().Add(project);
        myStructure.Add(project.ProjectMark);
        added = project;
      }
      if (parent != null)
        solutionMark.Definition.GetOrCreateGlobalSection("NestedProjects", "preSolution")
          .AddProperty("{" + descriptor.ProjectGuid.ToString().ToUpperInvariant() + "}", "{" + parent.Guid.ToString().ToUpperInvariant() + "}");
      solutionMark.Save();
      myChangeManager.OnProviderChanged(mySolution, new ProjectModelChange(null, ProjectModelChangeType.NONE).AddChild(new ProjectModelChange(added, ProjectModelChangeType.ADDED)));
      return added.GetProjectMark();
    }

    public IProjectMark RenameProject(IProjectMark projectMark, string name, string path)
    {
      var solutionMark = (SolutionMark)((SolutionElement)mySolution).SolutionMark;
      var projects = solutionMark.Definition.Projects;
      var index = projects.FindIndex(definition => definition.Guid == projectMark.Guid);
      var old = projects[index];
      var definition = new ProjectDefinition(old.TypeGuid, name, path.Replace('/', '\\'), old.Guid);
      definition.ProjectSections.AddRange(old.ProjectSections);
      projects[index] = definition;
      solutionMark.Save();

      if (projectMark.IsSolutionFolder)
      {
        // A solution folder has no project file: its entry in the solution folders takes the new name.
        var folders = ((SolutionElement)mySolution).SolutionFolders;
        var renamedFolder = new ProjectMark(name, solutionMark.Location, old.Guid) { Definition = definition };
        folders[folders.FindIndex(folder => folder.Guid == old.Guid)] = new SolutionFolderImpl((SolutionElement)mySolution, renamedFolder);
        return renamedFolder;
      }

      var renamed = new ProjectMark(name, VirtualFileSystemPath.ParseRelativelyTo(path, solutionMark.Directory), old.Guid) { Definition = definition };
      myStructure.Replace(projectMark, renamed);
      var oldProject = mySolution.GetProjectByMark(projectMark);
      if (oldProject != null) mySolution.GetAllProjects().Remove(oldProject);
      var project = new ProjectImpl(mySolution, renamed);
      mySolution.GetAllProjects().Add(project);
      var change = new ProjectModelChange(null, ProjectModelChangeType.NONE).AddChild(new ProjectModelChange(project, ProjectModelChangeType.ADDED));
      if (oldProject != null) change.AddChild(new ProjectModelChange(oldProject, ProjectModelChangeType.REMOVED));
      myChangeManager.OnProviderChanged(mySolution, change);
      return renamed;
    }

    /// <summary>The solution file drops the project's entry and the lines of its guid in the global sections (its configurations, its nesting).</summary>
    public void RemoveProject(IProjectMark projectMark)
    {
      var solutionMark = (SolutionMark)((SolutionElement)mySolution).SolutionMark;
      solutionMark.Definition.Projects.RemoveAll(definition => definition.Guid == projectMark.Guid);
      var guid = "{" + projectMark.Guid.ToString().ToUpperInvariant() + "}";
      foreach (var section in solutionMark.Definition.GlobalSections)
        foreach (var property in section.Properties.Where(p => p.PropertyName.ToUpperInvariant().StartsWith(guid) || p.PropertyValue.ToUpperInvariant() == guid).ToList())
          section.RemoveProperty(property);
      solutionMark.Save();

      myStructure.Remove(projectMark);
      foreach (var listener in mySyncListeners) listener.AfterRemoveProject(new ProjectHostChange(projectMark));
      var project = mySolution.GetProjectByMark(projectMark);
      if (project is SolutionFolderImpl folder) ((SolutionElement)mySolution).SolutionFolders.Remove(folder);
      else if (project != null) mySolution.GetAllProjects().Remove(project);
      if (project != null)
        myChangeManager.OnProviderChanged(mySolution, new ProjectModelChange(null, ProjectModelChangeType.NONE).AddChild(new ProjectModelChange(project, ProjectModelChangeType.REMOVED)));
    }

    /// <summary>Writes the solution's structure into its solution file.</summary>
    public void Persist() => (mySolution.GetSolutionMark() as SolutionMark)?.Save();

    private Task Reload(IReadOnlyCollection<ProjectImpl> projects)
    {
      var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
      var lifetime = mySolution.GetSolutionLifetimes().UntilSolutionCloseLifetime;
      mySolution.Locks.ExecuteOrQueue(lifetime, "Reload projects", () =>
      {
        try
        {
          myReloadExecutor.Execute(() =>
          {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            var change = new ProjectModelChange(null, ProjectModelChangeType.NONE);
            try
            {
              foreach (var project in projects) change.AddChild(project.Load());
            }
            catch (Exception e)
            {
              done.TrySetException(e);
            }
            myTotalReloadsTime += stopwatch.Elapsed;
            return new ProjectStructureChange(change);
          }, structureChange =>
          {
            myChangeManager.OnProviderChanged(mySolution, structureChange.Change);
            foreach (var project in projects)
              foreach (var listener in mySyncListeners) listener.AfterUpdateProject(new ProjectHostChange(project.ProjectMark));
            done.TrySetResult(true);
          }, async: true);
        }
        catch (Exception e)
        {
          done.TrySetException(e);
        }
      });
      return done.Task;
    }
  }
}
