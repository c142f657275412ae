/*
 * Caches NuGet-related data built from MSBuild projects, keyed by project mark, and signals which
 * projects were loaded and which need a package restore. As an MSBuild batch listener, it creates
 * one session per batch. Each session builds data for every project loaded in that batch, writes
 * it into the shared cache through SetData, and on Dispose passes the marks it collected to
 * FireEventsIfPossible. Until the solution-load task runs ProcessQueuedProjects, those marks are
 * buffered under myEarlyLock. After that, the signals fire directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Components.ComponentContainer;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.Tasks;
using JetBrains.ProjectModel.Update;
using JetBrains.Rider.Backend.Features.NuGet.Cache;
using JetBrains.Util;
using JetBrains.Util.Threading;

namespace JetBrains.Rider.Backend.Features.NuGet.ProjectSystems
{
  [SolutionInstanceComponent]
  public class RiderNuGetMsBuildProjectDataCache : IMsBuildProjectBatchListener
  {
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly RiderNuGetMsBuildProjectDataBuilder myBuilder;    
    /// <summary>
    /// Guards both early sets and the switch from buffering to direct firing.
    /// </summary>
    [NotNull] private readonly object myEarlyLock = new object();
    /// <summary>
    /// Non-null only until ProcessQueuedProjects runs; null afterwards means signals may fire at
    /// once. Being a set, it merges a mark reported by several early batches into one entry.
    /// </summary>
    [NotNull] private HashSet<IProjectMark> myEarlyProjectsLoaded = new HashSet<IProjectMark>();
    [NotNull] private HashSet<IProjectMark> myEarlyProjectsRestoreRequired = new HashSet<IProjectMark>();

    public RiderNuGetMsBuildProjectDataCache(Lifetime lifetime,  ILogger logger, 
        ISolutionLoadTasksScheduler scheduler,RiderNuGetMsBuildProjectDataBuilder builder)
    {
      myLogger = logger;
      myBuilder = builder;
      ProjectsLoaded = new Signal<ICollection<IProjectMark>>(lifetime, "RiderNuGetMsBuildProjectDataCache::ProjectsLoaded");
      ProjectsRestoreRequired = new Signal<ICollection<IProjectMark>>(lifetime, "RiderNuGetMsBuildProjectDataCache::ProjectsRestoreRequired");
      // Queued as a PumpModel solution-load task, so events from batches before it runs are held
      // back and delivered together in ProcessQueuedProjects.
      scheduler.EnqueueTask(new SolutionLoadTask("Process NuGet events after solution is loaded", SolutionLoadTaskKinds.PumpModel, ProcessQueuedProjects));
    }

    private void ProcessQueuedProjects()
    {
      List<IProjectMark> loaded, restore;
      lock (myEarlyLock)
      {
        // Snapshots are taken and the sets nulled inside the lock, so a concurrent
        // FireEventsIfPossible either lands in these snapshots or fires directly, never both;
        // firing then happens outside the lock.
        loaded = myEarlyProjectsLoaded.ToList();
        restore = myEarlyProjectsRestoreRequired.ToList();
        myEarlyProjectsLoaded = null;
        myEarlyProjectsRestoreRequired = null;
      }

      // Both signals fire even when nothing was buffered, possibly with empty collections.
      ProjectsLoaded.Fire(loaded);
      ProjectsRestoreRequired.Fire(restore);
    }

    /// <summary>
    /// Shared by every session and every reader; each access locks the dictionary itself.
    /// </summary>
    [NotNull] private readonly Dictionary<IProjectMark, RiderNuGetMsBuildProjectData> myCachedProjectData = new Dictionary<IProjectMark, RiderNuGetMsBuildProjectData>();

    public Signal<ICollection<IProjectMark>> ProjectsLoaded { get; }
    public Signal<ICollection<IProjectMark>> ProjectsRestoreRequired { get; }

    [CanBeNull]
    public RiderNuGetMsBuildProjectData GetData([CanBeNull] IProjectMark projectMark)
    {
      if (projectMark == null) return null;
      lock (myCachedProjectData)
        return myCachedProjectData.GetValueSafe(projectMark);
    }

    [NotNull]
    public IReadOnlyCollection<RiderNuGetMsBuildProjectData> GetAllData()
    {
      // Returns a copied list so callers can enumerate it without holding the lock.
      lock (myCachedProjectData)
        return myCachedProjectData.Values.ToList();
    }

    IMsBuildProjectBatchSession IMsBuildProjectBatchListener.CreateSession()
    {
      // A fresh session per batch; it touches this cache only through the two delegates passed
      // here.
      return new RiderNuGetMsBuildProjectDataSession(myLogger, myBuilder, SetData, FireEventsIfPossible);
    }

    private void SetData([NotNull] IProjectMark projectMark, [CanBeNull] RiderNuGetMsBuildProjectData data)
    {
      lock (myCachedProjectData)
      {
        // Null data removes any earlier entry, so a project whose build was skipped leaves no
        // stale data behind.
        if (data != null)
          myCachedProjectData[projectMark] = data;
        else
          myCachedProjectData.Remove(projectMark);
      }
    }

    private void FireEventsIfPossible([NotNull] ICollection<IProjectMark> projectsLoaded, [NotNull] ICollection<IProjectMark> projectsRestoreRequired)
    {
      lock (myEarlyLock)
      {
        // Both sets are nulled together, so this test is true exactly while the buffering phase
        // lasts.
        if (myEarlyProjectsLoaded != null && myEarlyProjectsRestoreRequired != null)
        {
          myEarlyProjectsLoaded.AddRange(projectsLoaded);
          myEarlyProjectsRestoreRequired.AddRange(projectsRestoreRequired);
          return;
        }
      }

      ProjectsLoaded.Fire(projectsLoaded);
      ProjectsRestoreRequired.Fire(projectsRestoreRequired);
    }

    /// <summary>
    /// Collects the outcome of one batch and reports it once, when the batch ends and the session
    /// is disposed.
    /// </summary>
    private class RiderNuGetMsBuildProjectDataSession : IMsBuildProjectBatchSession, IMsBuildProjectListener
    {
      [NotNull] private readonly ILogger myLogger;
      [NotNull] private readonly RiderNuGetMsBuildProjectDataBuilder myBuilder;
      [NotNull] private readonly Action<IProjectMark, RiderNuGetMsBuildProjectData> mySetDataAction;
      [NotNull] private readonly Action<ICollection<IProjectMark>, ICollection<IProjectMark>> myFireEvents;
      [NotNull] private readonly HashSet<IProjectMark> myProjectsLoaded = new HashSet<IProjectMark>();
      [NotNull] private readonly HashSet<IProjectMark> myProjectsRestoreRequired = new HashSet<IProjectMark>();

      public RiderNuGetMsBuildProjectDataSession([NotNull] ILogger logger, [NotNull] RiderNuGetMsBuildProjectDataBuilder builder, [NotNull] Action<IProjectMark, RiderNuGetMsBuildProjectData> setDataAction,  [NotNull] Action<ICollection<IProjectMark>, ICollection<IProjectMark>> fireEvents)
      {
        myLogger = logger;
        myBuilder = builder;
        mySetDataAction = setDataAction;
        myFireEvents = fireEvents;
      }

      public void OnProjectLoaded([NotNull] IProjectMark projectMark, [CanBeNull] MsBuildProject msBuildProject, [NotNull] IProjectDescriptor projectDescriptor)
      {
        // A missing MsBuildProject and a null from Build both produce null, which clears the cache
        // entry and keeps the project out of both reported sets.
        var result = msBuildProject != null ? myBuilder.Build(msBuildProject) : null;
        mySetDataAction(projectMark, result);

        if (result == null)
        {
          myLogger.Verbose("PackageSpec build skipped for {0}", projectMark.Name);
          return;
        }

        myProjectsLoaded.Add(projectMark);

        // The restore set is a subset of the loaded set; for example, a project built with package
        // spec changes goes into both, one built without changes only into the loaded set.
        if (result.HasChangesInPackageSpec)
        {
          myLogger.Verbose("Project data changed, enqueue restore for {0}", projectMark.Name);
          myProjectsRestoreRequired.Add(projectMark);
        }
      }

      public void Dispose()
      {
        // Nothing fires for a batch in which no project produced data.
        if (myProjectsLoaded.Any() || myProjectsRestoreRequired.Any())
          myFireEvents(myProjectsLoaded, myProjectsRestoreRequired);
      }
    }
  }
}
