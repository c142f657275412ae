/*
 * Drives a project architecture diagram for one solution and pushes results to the project diagram
 * provider under its fqn. It tracks which projects need coupling analysis, and merges rescan and
 * rebind requests through two grouping events with a two-second delay. A rescan runs the coupling
 * helper under a read lock with a background progress bar, with projects shown in the view ordered
 * first. Each finished project leaves the dirty set and is applied to the graph. Rescanning,
 * rebinding and stopping rely on a non-null solution, since the events and helper are created only
 * then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.RdBackend.Common.Features.Diagrams.Model;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Feature.Services.Diagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Loading;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Loading.v191;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.v191.Analysis;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Threading;

namespace JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram
{
  public class RiderArchitectureGraphDescriptor : IBindableGraphDescriptor
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myShellLocks;
    [CanBeNull] private readonly ISolution mySolution;
    public CouplingHelper CouplingHelper { get; }

    public bool IncludeTransitive { get; set; }
    public bool CalculateCoupling { get; set; }
    public IArcitectureViewGraph ViewGraph { get; set; }
    public IArchitecturePersistentGraph PersistentGraph { get; set; }

    public bool ShowDiff { get; }
    private readonly BackgroundProgressManager myBackgroundProgressManager;

    /// <summary>
    /// Projects awaiting coupling analysis; when a solution is given, the constructor replaces this
    /// initial empty set with the solution's user-visible projects.
    /// </summary>
    private readonly JetHashSet<IProject> myDirtyProjects = new JetHashSet<IProject>();

    private readonly GroupingEvent myRescanEvent;
    private readonly GroupingEvent myRebindEvent;

    private readonly ProjectDiagramProvider myProjectDiagramProvider;
    private readonly string myFqn;

    public RiderArchitectureGraphDescriptor(Lifetime lifetime, IShellLocks shellLocks,
      [CanBeNull] ISolution solution,
      IArcitectureViewGraph viewGraph, 
      IArchitecturePersistentGraph persistentGraph, 
      BackgroundProgressManager backgroundProgressManager, ProjectDiagramProvider projectDiagramProvider, string fqn, 
      bool showDiff)
    {
      myLifetime = lifetime;
      myShellLocks = shellLocks;
      mySolution = solution;

      myBackgroundProgressManager = backgroundProgressManager;
      myProjectDiagramProvider = projectDiagramProvider;
      myFqn = fqn;
      ShowDiff = showDiff;
      ViewGraph = viewGraph;
      PersistentGraph = persistentGraph;

      // Without a solution, the dirty set stays empty, and no events, coupling helper or
      // synchronizer subscription are created.
      if (solution != null)
      {
        // Enumerating the solution's projects needs the read lock.
        using (ReadLockCookie.Create())
        {
          myDirtyProjects = solution.GetAllProjects().Where(project => ProjectUtil.IsProjectFromUserView(project))
            .ToJetHashSet();
        }
        // Grouping events merge repeated FireIncoming calls, so a burst of rescan requests within
        // two seconds leads to one DoCalculateCoupling run.
        myRescanEvent = myShellLocks.GroupingEvents[Rgc.Invariant].CreateEvent(lifetime, "Rescan", TimeSpan.FromSeconds(2), DoCalculateCoupling);
        myRebindEvent = myShellLocks.GroupingEvents[Rgc.Invariant].CreateEvent(lifetime, "Rebind", TimeSpan.FromSeconds(2), DoRebindPersistentGraph);
        CouplingHelper = new CouplingHelper(lifetime, solution, shellLocks);
        // Schedules an initial analysis of all user-visible projects, which does anything only if
        // CalculateCoupling is true when the event fires.
        myRescanEvent.FireIncoming();

        var graphSynchronizer = solution.GetComponent<GraphSynchronizer>();
        // Registration with the graph synchronizer lasts exactly as long as this descriptor's
        // lifetime.
        lifetime.Bracket(() => graphSynchronizer.Subscribe(this),
          () => graphSynchronizer.UnSubscribe(this));
      }
    }

    /// <summary>
    /// Asserts the solution is still valid, rebinds the persisted graph to it, then redraws the
    /// whole diagram.
    /// </summary>
    private void DoRebindPersistentGraph()
    {
      AssertSolutionValid();
      PersistentGraph.BindToCurrentSolution(mySolution);
      myProjectDiagramProvider.FullUpdateDiagram(myFqn);
    }

    /// <summary>
    /// The argument is not used; the rebind always targets the solution given at construction.
    /// </summary>
    public void RebindToSolution(ISolution solution)
    {
      myRebindEvent.FireIncoming();
    }

    /// <summary>
    /// Null or invalid projects are ignored, and duplicates collapse in the hash set.
    /// </summary>
    public void AddProjectToRescan(IProject project)
    {
      if (IsProjectValid(project))
      {
        myDirtyProjects.Add(project);
      }
    }

    public void ProjectRescanned(IProject project)
    {
      myDirtyProjects.Remove(project);
    }

    /// <summary>
    /// Unlike ProjectRescanned, this also schedules a rescan.
    /// </summary>
    public void RemoveProjectToRescan(IProject project) 
    {
      myDirtyProjects.Remove(project);
      myRescanEvent.FireIncoming();
    }

    public void Rescan()
    {
      myRescanEvent.FireIncoming();
    }

    public void StopRescan()
    {
      CouplingHelper.Stop();
    }

    /// <summary>
    /// Returns a snapshot of the dirty projects with those appearing as valid project nodes in the
    /// view graph first. Example: dirty {A, B, C} with only C shown gives C first, then A and B in
    /// no guaranteed order, since List.Sort is not stable.
    /// </summary>
    public IEnumerable<IProject> ProjectsToRescan
    {
      get
      {
        AssertSolutionValid();

        var openedProjects = new JetHashSet<IProject>();
        foreach (var node in ViewGraph.Nodes)
        {
          if ((node as IArchitectureProjectNode)?.GetProjectModelElement(mySolution) is IProject project && IsProjectValid(project))
          {
            openedProjects.Add(project);
          }
        }

        var result = myDirtyProjects.ToList();
        // The comparer returns -1 when only the first project is shown, 1 when only the second is,
        // otherwise 0.
        result.Sort((project, project1) =>
          openedProjects.Contains(project) && !openedProjects.Contains(project1) ? -1 : !openedProjects.Contains(project) && openedProjects.Contains(project1) ? 1 : 0);
        return result;
      }
    }

    /// <summary>
    /// Runs from the rescan grouping event and does nothing unless CalculateCoupling is set.
    /// </summary>
    private void DoCalculateCoupling()
    {
      Assertion.AssertNotNull(mySolution, "solution");

      if (!CalculateCoupling) return;

      // Each run gets a nested lifetime that cancels its progress indicator and is terminated when
      // the background progress finishes.
      var taskLifetimeDef = myLifetime.CreateNested();
      myShellLocks.ExecuteWithReadLock(() =>
      {
        var progress = CreateBackgroundTask().AsCancellable(taskLifetimeDef.Lifetime).CreateNonProgressingIndicator();
        // The progress display is bounded by the solution-close lifetime, independently of the
        // per-run lifetime.
        BackgroundProgress.Create(myShellLocks.Tasks, mySolution.GetSolutionLifetimes().UntilSolutionCloseLifetime, progress,
            Strings.AnalysisProgressTitle().Text, BackgroundProgressOptions.RunOnUIThreadAsync)
          .OnFinished(_ => taskLifetimeDef.Terminate());
        // ProjectsToRescan is evaluated here under the read lock, and ProjectCalcFinished is
        // called per finished project.
        CouplingHelper.Calculate(ProjectsToRescan, ProjectCalcFinished, progress);
      });
    }

    private BackgroundProgressBuilder CreateBackgroundTask()
    {
      return BackgroundProgressBuilder.Create().
        WithTitle(Strings.AnalysingSolution__Caption.Format(mySolution?.Name.NON_LOCALIZABLE())).
        WithHeader(Strings.CouplingAnalysis_Text);
    }

    /// <summary>
    /// The project leaves the dirty set before its coupling is applied, so a later ProjectsToRescan
    /// no longer includes it.
    /// </summary>
    private void ProjectCalcFinished(ProjectReferencesCoupling coupling)
    {
      ProjectRescanned(coupling.Owner);

      AssertSolutionValid();
      myProjectDiagramProvider.ApplyCouplingToGraph(myFqn, coupling);
    }

    /// <summary>
    /// Fails through assertions when the solution is null or no longer valid.
    /// </summary>
    private void AssertSolutionValid()
    {
      Assertion.AssertNotNull(mySolution, "mySolution");
      if (!mySolution.IsValid())
      {
        Assertion.Fail("Solution must be valid");
      }
    }

    private bool IsProjectValid(IProject project) =>
      project != null && project.IsValid();
  }
}
