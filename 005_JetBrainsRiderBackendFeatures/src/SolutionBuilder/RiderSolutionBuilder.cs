/*
 * Holds three solution components used by the build pipeline. The project id factory records each
 * new project's directory in a viewable map. The information provider reports unloaded projects
 * from the projects host. The builder pushes its readiness to the frontend and holds every build
 * request until the loading queue is empty. Then source-generator, web-site and IIS support each
 * see the request before the base builder runs it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.IO;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Readers;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Services.Execution;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Model;
using JetBrains.Rider.Backend.Features.Web.Iis;
using JetBrains.Rider.Backend.Features.Web.Sites;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder
{
  /// <summary>
  /// Adds a map from project ids to project directories on top of the base id assignment, and
  /// exposes it through IRiderProjectDirMap.
  /// </summary>
  [SolutionComponent]
  public class RiderProjectIdFactory : ProjectIdFactory, IRiderProjectDirMap
  {
    public RiderProjectIdFactory([NotNull] ILogger logger) : base(logger)
    {
      ProjectsDirectories = new Collections.Viewable.ViewableMap<RdProjectId, string>();
    }

    public IViewableMap<RdProjectId, string> ProjectsDirectories { get; }

    public override void Reset()
    {
      // The base reset runs first, then the directory map is cleared, so no stale directory
      // outlives its id.
      base.Reset();
      ProjectsDirectories.Clear();
    }

    protected override void OnNewProjectAdded([NotNull] RdProjectId projId, [NotNull] IProject project)
    {
      var projPath = project.ProjectFileLocation;
      // A project without a file location gets an id but no directory entry.
      if (projPath == null)
        return;

      var projDirPath = projPath.Directory;
      // The indexer assigns rather than adds, so a repeated id overwrites its earlier directory.
      ProjectsDirectories[projId] = projDirPath.FullPath;
    }

  }

  [SolutionComponent]
  public class RiderBuildRequestProjectInformationProvider : BuildRequestProjectInformationProvider 
  {
    private readonly SolutionHostSync mySolutionHostSync;

    public RiderBuildRequestProjectInformationProvider(ISolution solution)
    {
      // Takes SolutionHostSync from the projects-host container, not from the solution container.
      mySolutionHostSync = solution.ProjectsHostContainer().GetComponent<SolutionHostSync>();
    }
    
    public override bool HasUnloadedProject()
    {
      // Any unloaded project at all, even one, makes this return true.
      return mySolutionHostSync.UnloadedProjects.Count > 0;
    }
  }
  
  /// <summary>
  /// Delays builds until projects finish loading, and mirrors readiness changes to the frontend
  /// model.
  /// </summary>
  [SolutionComponent]
  public class RiderSolutionBuilder : JetBrains.ProjectModel.Features.SolutionBuilders.SolutionBuilder
  {
    private readonly ISolutionHostLoadingQueue mySolutionHostLoadingQueue;
    private readonly WebSitesSolutionBuilderSupport myWebSitesSupport;
    private readonly IisSolutionBuilderSupport myIisSolutionBuilderSupport;
    private readonly ISourceGeneratorsInvalidationSupport mySourceGeneratorsInvalidationSupport;

    public RiderSolutionBuilder(Lifetime lifetime, ILogger logger, IEnumerable<ISolutionBuilderRunner> runners,
      BuildRequestFactory requestFactory, ISolution solution, IShellLocks threading,
      ISolutionSaver solutionSaver, INugetRestorerFactory nugetRestorerFactory,
      ISolutionHostLoadingQueue solutionHostLoadingQueue, ReasonsToDelayBuildStart reasonsToDelayBuildStart, WebSitesSolutionBuilderSupport webSitesSupport, IisSolutionBuilderSupport iisSolutionBuilderSupport, ISourceGeneratorsInvalidationSupport sourceGeneratorsInvalidationSupport)
      : base(lifetime, logger, runners, requestFactory, solution, threading, solutionSaver, nugetRestorerFactory, reasonsToDelayBuildStart)
    {
      mySolutionHostLoadingQueue = solutionHostLoadingQueue;
      myWebSitesSupport = webSitesSupport;
      myIisSolutionBuilderSupport = iisSolutionBuilderSupport;
      mySourceGeneratorsInvalidationSupport = sourceGeneratorsInvalidationSupport;
      
      // Each new readiness value is logged and then set on the frontend's SolutionBuilderReady
      // property, for the component's lifetime.
      IsReady.Change.Advise_NewNotNull(lifetime, newValue =>
      {
        logger.Info($"SolutionBuilder.IsReady {newValue.New}, sending signal to frontend.");
        solution.GetProtocolSolution().GetRiderSolutionLifecycle().SolutionBuilderReady.SetValue(newValue.New);
      });
      
      // A second subscription logs every change with both its old and new values.
      IsReady.Change.Advise(lifetime, v => logger.Info("SolutionBuilder IsReady changed from: {0} to: {1}", v.GetOldOrNull(), v.GetNewOrNull()));
    }

    public override void ExecuteBuildRequest(SolutionBuilderRequest builderRequest)
    {
      // The whole request is deferred until the solution host loading queue drains, so builds
      // never start against a half-loaded solution.
      mySolutionHostLoadingQueue.ExecuteWhenQueueIsEmpty(() =>
      {
        // The three support handlers run in this order, and all of them finish before the base
        // execution starts the build.
        mySourceGeneratorsInvalidationSupport.HandleBuildRequest(builderRequest);
        myWebSitesSupport.HandleBuildRequest(builderRequest);
        myIisSolutionBuilderSupport.HandleBuildRequest(builderRequest);
        base.ExecuteBuildRequest(builderRequest);
      });
    }
  }
}
