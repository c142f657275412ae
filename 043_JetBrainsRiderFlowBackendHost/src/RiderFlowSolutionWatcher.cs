/*
 * Opens one backend-only solution when the shell component is created, and closes it when the
 * component's lifetime ends. The constructor reads the SolutionPath command-line value and splits
 * it into a directory and a file name to build an RdExistingSolution description. It turns that
 * description into a solution mark and registers a Solution under key 0 in the solution model. It
 * then runs the open helper's pre-open step on the manager's task scheduler and asks the manager
 * to open the mark. CreateSolutionMark asks the injected mark providers first and falls back to
 * built-in handling of existing and virtual descriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Hosting;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.ProjectModel.Solution;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.ProjectTemplates;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.RiderFlow.BackendHost
{
    [ShellComponent]
    public class RiderFlowSolutionWatcher
    {
        private readonly ILogger myLogger;
        private readonly IComponentContainer myComponentContainer;
        private readonly List<ISolutionMarkProvider> myProviders;

        public RiderFlowSolutionWatcher(Lifetime lifetime, ILogger logger, SolutionModel solutionModel,
            RiderFlowSolutionManager riderSolutionManager, RiderFlowSolutionOpenHelperFactory solutionOpenHelperFactory,
            IComponentContainer componentContainer, IEnumerable<ISolutionMarkProvider> providers, IHostCommandLine commandLine)
        {
            myLogger = logger;
            myComponentContainer = componentContainer;
            // The providers are enumerated once here, and their order decides which provider wins
            // in CreateSolutionMark.
            myProviders = providers.ToList();
            // On termination the solution is closed only if the manager still reports a current
            // instance; otherwise the handler just logs.
            lifetime.OnTermination(() =>
            {
                logger.Info("Protocol solution is going away...");
                    if (riderSolutionManager.CurrentSolutionInstance != null)
                    {
                        logger.Info("Try to close solution by lifetime termination (it wasn't closed already by signal)");
                        riderSolutionManager.CloseSolution();
                    }
                logger.Info("Set HasBackedSolution = false");
            });

            // NotNull asserts that the SolutionPath key is present. For C:/Work/Game/Game.sln,
            // Directory gives C:/Work/Game and Name gives Game.sln.
            var solutionPath = FileSystemPath.Parse(commandLine.TryGetKeyValue("SolutionPath").NotNull("path != null"));
            var solutionDescription =
                new RdExistingSolution(solutionPath.Directory.FullPath) {SolutionName = {Value = solutionPath.Name}};

            var mark = CreateSolutionMark(solutionDescription);
            logger.Info("Open solution '{0}'", mark.Location);

            var openSolutionModel = new RdOpenSolution(solutionDescription, true);
            var solution = new Solution(new RdProjectId("RiderFlowSolutionId"), new RdOpenSolution(solutionDescription, isBackendOnly: true));
            solutionModel.Solutions.Add(0, solution);

            // The pre-open step is scheduled before the open request, and the same helper is then
            // paired with the solution and passed to OpenSolution.
            var getSolutionOpenHelperStrategy = solutionOpenHelperFactory.Create(lifetime, openSolutionModel);
            getSolutionOpenHelperStrategy.BeforeSolutionOpen(riderSolutionManager.TaskScheduler);

            logger.Info("Set HasBackedSolution = true");
            riderSolutionManager.OpenSolution(mark, Pair.Of(solution, getSolutionOpenHelperStrategy));
        }

        /// <summary>
        /// Returns the first non-null mark from the providers, in list order. Only when every
        /// provider returns null does it handle RdExistingSolution or RdVirtualSolution itself; any
        /// other description type throws.
        /// </summary>
        private ISolutionMark CreateSolutionMark(RdSolutionDescription description)
        {
            foreach (var provider in myProviders)
            {
                var solutionMark = provider.TryCreate(description);

                if (solutionMark != null)
                {
                    myLogger.Verbose($"Solution mark of type {solutionMark.GetType().Name} was created from provider {provider.GetType().Name}");

                    return solutionMark;
                }
            }

            if (description is RdExistingSolution existingSolution)
            {
                // A missing SolutionName throws InvalidOperationException instead of producing a
                // directory-only path. Directory C:/Work/Game with name Game.sln gives
                // C:/Work/Game/Game.sln.
                var path = existingSolution.SolutionDirectory.ParseVirtualPath(InteractionContext.SolutionContext).Combine(
                    existingSolution.SolutionName.Maybe.OrElseThrow(() => new InvalidOperationException("Solution name should be specified")));

                return myComponentContainer.GetComponent<SolutionMarkFactory>().Create(path);
            }
            
            if (description is RdVirtualSolution virtualSolution)
            {
                var solutionDirectory = FileSystemPath.Parse(virtualSolution.SolutionDirectory);
                // Project paths are parsed lazily with the safe parser in the local context.
                var projectFiles = virtualSolution.ProjectFilePaths.Select(x => x.ParseVirtualPathSafe(InteractionContext.Local));

                return new VirtualSolutionMark(solutionDirectory.ToVirtualFileSystemPath(), projectFiles);
            }

            throw new Exception($"Unknown solution description '{description.GetType().Name}'");
        }
    }
}
