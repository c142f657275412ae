/*
 * Keeps each project's NuGet data in the Rider protocol model (RdHost.NuGetProjectModel.Projects,
 * keyed by project view id) in step with the backend. Several triggers feed UpdateProjects: the
 * package reference tracker's update events, each project that appears in the viewable projects
 * collection, and lock file invalidation. Projects added to the project model view reach this
 * class through the change manager's Execute, which hands them to the tracker; the tracker's later
 * ProjectsUpdated event then loops back to UpdateProjects. UpdateProjects keeps only NuGet
 * projects and queues the model write to the dispatcher thread, where entries are set and stale
 * ones swept.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.ProjectModel.NuGet.Sources;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.Appenders;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using NuGet.Packaging.Core;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionComponent]
  public class RiderNuGetProjectTreeStructureBuilder : IChangeProvider

  {
    private readonly IShellLocks myLocks;
    private readonly Lifetime myLifetime;
    private readonly SolutionModel mySolutionModel;
    private readonly RiderNuGetManager myNuGetManager;
    [NotNull] private readonly ProjectModelViewHost myProjectModelViewHost;

    [NotNull] private readonly ProjectModelAppender myProjectModelAppender;
    [NotNull] private readonly NuGetSearcher mySearcher;
    [NotNull] private readonly NuGetPackageReferenceTracker myPackageReferenceTracker;
    [NotNull] private readonly INuGetSolutionManager myNuGetSolutionManager;
    [NotNull] private readonly NuGetLockFileTracker myLockFileTracker;

    /// <summary>
    /// Resolved on every access from the current solution rather than cached, so it always refers
    /// to whichever solution is current at the time.
    /// </summary>
    private RdNuGetHost RdHost => mySolutionModel.GetCurrentSolution().GetNuGetHost();

    public RiderNuGetProjectTreeStructureBuilder(IShellLocks locks, Lifetime lifetime,
      SolutionModel solutionModel,
      ChangeManager changeManager,
      RiderNuGetManager nuGetManager,
      ProjectModelViewHost projectModelViewHost,
      ProjectModelAppender projectModelAppender,
      NuGetSearcher searcher,
      NuGetPackageReferenceTracker packageReferenceTracker,
      INuGetSolutionManager nuGetSolutionManager,
      IViewableProjectsCollection projectsCollection,
      NuGetLockFileTracker lockFileTracker)
    {
      myLocks = locks;
      myLifetime = lifetime;
      mySolutionModel = solutionModel;
      myNuGetManager = nuGetManager;
      myProjectModelViewHost = projectModelViewHost;
      myProjectModelAppender = projectModelAppender;
      mySearcher = searcher;
      myPackageReferenceTracker = packageReferenceTracker;
      myNuGetSolutionManager = nuGetSolutionManager;
      myLockFileTracker = lockFileTracker;
      // Registering as a change provider and declaring a dependency on the appender lets Execute
      // read the appender's ProjectModelHostChange from the same change map.
      changeManager.RegisterChangeProvider(lifetime, this);
      changeManager.AddDependency(lifetime, this, myProjectModelAppender);
      // Projects touched by a NuGet apply are not written here directly; they are re-read by the
      // tracker, whose ProjectsUpdated event then reaches UpdateProjects.
      myNuGetManager.ApplyFinished.Advise(lifetime, projects =>
      {
        myPackageReferenceTracker.EnqueueUpdate(projects,
          nameof(myNuGetManager) + "." + nameof(myNuGetManager.ApplyFinished));
      });
      myPackageReferenceTracker.ProjectsUpdated.Advise(lifetime, projectsWithReferences =>
        UpdateProjects(projectsWithReferences));
      myPackageReferenceTracker.ProjectsUpdatedInitial.Advise(lifetime,
        projectsWithReferences => UpdateProjects(projectsWithReferences));
      // Fired from each project lifetime's termination; the 10 ms grouping folds several
      // terminations, such as many projects closing at once, into one RemoveObsoleteRdProjects
      // pass.
      var removeObsoleteProjectInfosEvent =
        // MelbeTra disable once InconsistentlySynchronizedField
        locks.GroupingEvents.CreateEvent(lifetime, nameof(RiderNuGetProjectTreeStructureBuilder) +
                                                   "::RemoveObsoleteProjectInfos", 10.Milliseconds(), Rgc.Guarded,
          RemoveObsoleteRdProjects);
      // The handler runs for each project present now and each one added later, publishing its
      // installed packages at once; lt ends when that project leaves the collection.
      projectsCollection.Projects.View(lifetime, (lt, project) =>
      {
        var installedPackages = myPackageReferenceTracker
          .GetInstalledPackages(project)
          .ToArray();
        var isIntegratedProject = myNuGetSolutionManager.GetNuGetProject(project).IsIntegratedProject();
        UpdateProjects(new[] {new NuGetProjectWithReferences(project, installedPackages, isIntegratedProject)});
        lt.OnTermination(() => { removeObsoleteProjectInfosEvent.FireIncoming(); });
      });

      // A lock file change can alter the implicit dependencies of any project, so every valid
      // NuGet project is rebuilt, not only one.
      myLockFileTracker.Invalidated.Advise(lifetime, () =>
      {
        var projectsWithReferences = myNuGetSolutionManager.GetAllValidNuGetProjects().Select(project =>
          new NuGetProjectWithReferences(project,
            myPackageReferenceTracker.GetInstalledPackages(project).ToArray(),
            myNuGetSolutionManager.GetNuGetProject(project).IsIntegratedProject())).ToArray();
        UpdateProjects(projectsWithReferences);
      });
    }

    /// <summary>
    /// If no project passes the NuGet filter, nothing is queued. The write goes through
    /// ExecuteOrQueueEx because UpdateRdNuGetProjectModel asserts dispatcher access.
    /// </summary>
    private void UpdateProjects(NuGetProjectWithReferences[] projectsWithReferences)
    {
      var nuGetProjects = projectsWithReferences.Where(it => myNuGetSolutionManager.IsNuGetProject(it.Project)).ToList();
      if (nuGetProjects.Any())
        myLocks.ExecuteOrQueueEx(myLifetime, nameof(RiderNuGetProjectTreeStructureBuilder) + "::" + nameof(UpdateProjects), () => UpdateRdNuGetProjectModel(nuGetProjects));
    }

    /// <summary>
    /// Without a current solution nothing is written. Implicit dependencies come from the lock
    /// file's joined reverse dependencies; a project with no lock file info gets an empty list
    /// instead of null.
    /// </summary>
    private void UpdateRdNuGetProjectModel(IReadOnlyCollection<NuGetProjectWithReferences> projectsWithReferences)
    {
      myLocks.Dispatcher.AssertAccess();
      if (mySolutionModel.HasCurrentSolution())
      {
        foreach (var nuGetProjectWithReferences in projectsWithReferences)
        {
          var idByItem = myProjectModelViewHost.GetIdByItem(nuGetProjectWithReferences.Project);
          var packageReferences = nuGetProjectWithReferences.PackageReferences.ToArray();
          var implicitDependencies = myLockFileTracker
                             .GetLockFileInfoForProject(nuGetProjectWithReferences.Project)
                             ?.GetJoinedReverseDependencies()
                           ?? new List<NuGetImplicitPackageIdentity>();
          var nuGetProject = new RdNuGetProject(packageReferences.Select(r => r.PackageIdentity.ToRd()).ToList(),
            implicitDependencies.Select(p => p.ToRd()).ToList(),
            nuGetProjectWithReferences.IsIntegratedProject);

          // Indexer assignment replaces any earlier entry for the same id, so repeated updates for
          // one project leave a single entry.
          RdHost.NuGetProjectModel.Projects[idByItem] = nuGetProject;
        }

        // Also drops entries for projects that left the view before this queued update ran.
        RemoveObsoleteRdProjects();
      }
    }

    private void RemoveObsoleteRdProjects()
    {
      myLocks.Dispatcher.AssertAccess();
      // Ids whose project can no longer be found in the view host are removed. The keys are copied
      // with ToList first, because removing from the map while enumerating its own keys would
      // break the enumeration.
      foreach (var id in RdHost.NuGetProjectModel.Projects.Keys
        .Where(id => myProjectModelViewHost.GetItemById<IProject>(id) == null).ToList())
        RdHost.NuGetProjectModel.Projects.Remove(id);
    }

    /// <summary>
    /// Called by the change manager; it reacts only to the appender's host change and queues newly
    /// added projects to the tracker. It returns null, publishing no change of its own.
    /// </summary>
    [CanBeNull]
    public object Execute(IChangeMap changeMap)
    {
      var change = changeMap.GetChange<ProjectModelAppender.ProjectModelHostChange>(myProjectModelAppender);
      if (change != null)
        myPackageReferenceTracker
          .EnqueueUpdate(change.AddedElements.OfType<IProject>(), nameof(RiderNuGetProjectTreeStructureBuilder) + "." +
                                                                  nameof(Execute));

      return null;
    }
  }
}
