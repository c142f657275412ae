/*
 * Holds the state behind an architecture diagram: its view and persistent graphs, plus a set of
 * dirty projects whose type coupling must be recomputed. Rescan and rebind requests are merged by
 * two-second grouping events. A rescan runs a coupling computer per dirty project, those shown on
 * the diagram first, each with a background progress task. Each finished result is applied to the
 * diagram and removes its project from the dirty set. Rebind reattaches the persistent graph to
 * the solution and redraws the diagram.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.MelbeTra.Feature.Services.Diagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Special;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram
{
    public class RiderArchitectureGraphDescriptor : IBindableGraphDescriptor
    {
        private readonly Lifetime myLifetime;
        private readonly IShellLocks myShellLocks;
        /// <summary>
        /// When this is null the constructor creates no events, CouplingHelper or synchronizer
        /// subscription, so those stay null.
        /// </summary>
        [CanBeNull] private readonly ISolution mySolution;
        private readonly BackgroundProgressManager myBackgroundProgressManager;
        /// <summary>
        /// Projects still waiting for a coupling pass. The constructor seeds it with the
        /// user-visible projects, and it shrinks as computations report back.
        /// </summary>
        private readonly JetHashSet<IProject> myDirtyProjects = new JetHashSet<IProject>();
        private readonly GroupingEvent myRescanEvent;
        private readonly GroupingEvent myRebindEvent;
        private readonly ProjectDiagramProvider myProjectDiagramProvider;
        private readonly string myFqn;

        public CouplingHelper CouplingHelper { get; }

        public bool IncludeTransitive { get; set; }

        public bool CalculateCoupling { get; set; }

        public IArcitectureViewGraph ViewGraph { get; set; }
        public IArchitecturePersistentGraph PersistentGraph { get; set; }
        public bool ShowDiff { get; }


        public RiderArchitectureGraphDescriptor(Lifetime lifetime,
            IShellLocks shellLocks, [CanBeNull] ISolution solution,
            IArcitectureViewGraph viewGraph,
            IArchitecturePersistentGraph persistentGraph,
            BackgroundProgressManager backgroundProgressManager,
            ProjectDiagramProvider projectDiagramProvider, string fqn, bool showDiff)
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
            if (solution != null)
            {
                // Enumerating the project model is done under a read lock.
                using (ReadLockCookie.Create())
                {
                    myDirtyProjects =
                        solution.GetAllProjects().Where(project => project.IsProjectFromUserView()).ToJetHashSet();
                }
                // Calls that arrive within two seconds of each other are merged into one
                // DoCalculateCoupling run on the Rgc.Guarded grouping events.
                myRescanEvent = myShellLocks.GroupingEvents[Rgc.Guarded].CreateEvent(lifetime,
                "Rescan", TimeSpan.FromSeconds(2), DoCalculateCoupling);

                myRebindEvent = myShellLocks.GroupingEvents[Rgc.Guarded].CreateEvent(lifetime,
                    "Rebind", TimeSpan.FromSeconds(2), DoRebindPersistentGraph);

                CouplingHelper = new CouplingHelper(lifetime, solution, shellLocks);
                // Schedules the first coupling pass, for the projects seeded above.
                myRescanEvent.FireIncoming();

                var graphSynchronizer = solution.GetComponent<GraphSynchronizer>();
                // The subscription to the synchronizer is undone when the descriptor's lifetime
                // ends.
                lifetime.Bracket(() => { graphSynchronizer.Subscribe(this); },
                    () => { graphSynchronizer.UnSubscribe(this); });
            }

        }

        private void DoRebindPersistentGraph()
        {
            AssertSolutionValid();
            PersistentGraph.BindToCurrentSolution(mySolution);
            myProjectDiagramProvider.FullUpdateDiagram(myFqn);
        }

        public void RebindToSolution(ISolution solution)
        {
            // The argument is not used. DoRebindPersistentGraph binds to the solution given to the
            // constructor.
            myRebindEvent.FireIncoming();
        }

        public void AddProjectToRescan(IProject project)
        {
            // Null or invalid projects are not queued, and adding does not trigger a rescan by
            // itself.
            if (IsProjectValid(project)) myDirtyProjects.Add(project);
        }

        public void ProjectRescanned(IProject project)
        {
            myDirtyProjects.Remove(project);
        }

        public void RemoveProjectToRescan(IProject project)
        {
            myDirtyProjects.Remove(project);
            // Unlike ProjectRescanned, removing a project also schedules a rescan.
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

        public IEnumerable<IProject> ProjectsToRescan
        {
            get
            {
                AssertSolutionValid();
                // Holds the valid projects that currently appear as nodes on the diagram.
                var openedProjects = new JetHashSet<IProject>();
                foreach (var node in ViewGraph.Nodes)
                {
                    if ((node as IArchitectureProjectNode)?.GetProjectModelElement(mySolution) is IProject project &&
                        IsProjectValid(project))
                        openedProjects.Add(project);
                }

                var toRescan = myDirtyProjects.ToList();
                // Projects on the diagram sort before the others. For example, dirty [A, B] with
                // only B drawn gives [B, A]. List.Sort is not stable, so order within each group
                // is not guaranteed.
                toRescan.Sort((project, project1) => openedProjects.Contains(project) && !openedProjects.Contains(project1)
                    ? -1
                    : !openedProjects.Contains(project) && openedProjects.Contains(project1)
                        ? 1
                        : 0);
                return toRescan;
            }
        }

        private void DoCalculateCoupling()
        {
            // Does nothing unless CalculateCoupling has been set.
            if (!CalculateCoupling) return;

            myShellLocks.ExecuteWithReadLock(() =>
            {
                var computers = new JetHashSet<TypesInProjectsCouplingComputer>();
                foreach (var project in ProjectsToRescan)
                {
                    // Stops starting computers once the descriptor's lifetime has ended.
                    if (!myLifetime.IsAlive) break;
                    var computer = new TypesInProjectsCouplingComputer(project, myShellLocks, ProjectCalcFinished);
                    if (mySolution != null)
                    {
                        // Each project's progress task lives on a child lifetime. It leaves the
                        // progress manager when the computation reports done or interrupted, or
                        // when the descriptor's lifetime ends.
                        var taskLifetimeDef = Lifetime.Define(myLifetime);
                        var task = CreateBackgroundTask().Create();
                        taskLifetimeDef.Lifetime.Bracket(
                            () =>
                            {
                                myBackgroundProgressManager.AddTask(taskLifetimeDef.Lifetime, mySolution, task);
                            },
                            () => myBackgroundProgressManager.RemoveTask(mySolution, task)
                        );
                        computer.CalcCoupling(IncludeTransitive, done =>
                        {
                            if (done) taskLifetimeDef.Terminate();
                        }, interrupted =>
                        {
                            if (interrupted) taskLifetimeDef.Terminate();
                        });
                    }
                    computer.Send();
                    computers.Add(computer);
                }
            });

        }

        private BackgroundProgressBuilder CreateBackgroundTask()
        {
            return BackgroundProgressBuilder.Create()
                .WithTitle(Strings.AnalysingSolution__Caption.Format(mySolution?.Name.NON_LOCALIZABLE()))
                .WithHeader(Strings.CouplingAnalysis_Text);
        }

        private void ProjectCalcFinished(ProjectReferencesCoupling coupling)
        {
            // Marks the project clean before pushing its coupling into the diagram identified by
            // myFqn.
            ProjectRescanned(coupling.Owner);
            AssertSolutionValid();
            myProjectDiagramProvider.ApplyCouplingToGraph(myFqn, coupling);
        }

        private void AssertSolutionValid()
        {
            // Used before solution-dependent work, so an invalid solution fails loudly instead of
            // producing a wrong diagram.
            if (!mySolution.IsValid()) Assertion.Fail("Solution must be valid");
        }

        private bool IsProjectValid([CanBeNull] IProject project)
        {
            return project != null && project.IsValid();
        }
    }
}
