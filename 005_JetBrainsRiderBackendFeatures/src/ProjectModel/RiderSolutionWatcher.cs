/*
 * Opens a backend solution for each solution entry the frontend protocol model holds, and closes
 * it on a frontend request or when the entry goes away. Once the initialization strategy releases
 * its wait, it views the solution map. For each entry it wires close handling, builds a solution
 * mark from the description, raises HasBackedSolution and IsLoading, opens the solution and
 * attaches a stopwatch started when the entry arrived. Marks come first from registered providers
 * in order, then from built-in handling of existing, virtual and temporary descriptions; anything
 * else throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [ShellComponent]
  public class RiderSolutionWatcher
  {
    /// <summary>
    /// SolutionLifecycleHost reads this stopwatch on full startup to report total load time.
    /// </summary>
    public static readonly Key<Stopwatch> StartLoadingSolutionKey = new Key<Stopwatch>("start.loading.solution");

    private readonly ILogger myLogger;
    private readonly IComponentContainer myComponentContainer;
    private readonly List<ISolutionMarkProvider> myProviders;

    public RiderSolutionWatcher(Lifetime lifetime,
      ILogger logger,
      SolutionModel solutionModel,
      RiderSolutionManager riderSolutionManager,
      SolutionOpenHelperFactory solutionOpenHelperFactory,
      ShellRdDispatcher shellRdDispatcher,
      IComponentContainer componentContainer,
      IInitializationStrategy strategy,
      IEnumerable<ISolutionMarkProvider> providers)
    {
      myLogger = logger;
      myComponentContainer = componentContainer;
      // Materialized once; list order decides which provider wins in CreateSolutionMark.
      myProviders = providers.ToList();

      strategy.Wait(() =>
      {
        // The handler runs per entry with a lifetime that ends when the entry is removed or
        // replaced, or the shell lifetime ends.
        solutionModel.Solutions.View(lifetime, (Lifetime solutionLifetime, KeyValuePair<int, Solution> data) =>
        {
          var solution = data.Value;
          var elapsed = Stopwatch.StartNew();
          // Fallback for entries that disappear without a Close request: a still-open backend
          // solution is closed, then HasBackedSolution is cleared in either case.
          solutionLifetime.OnTermination(() =>
          {
            logger.Info("Protocol solution is going away...");

            if (riderSolutionManager.CurrentSolutionInstance != null)
            {
              logger.Info("Try to close solution by lifetime termination (it wasn't closed already by signal)");
              riderSolutionManager.CloseSolution();
            }

            logger.Info("Set HasBackedSolution = false");
            solutionModel.HasBackedSolution.SetValue(false);
          });

          // Runs the Close handler on the thread that fires the signal instead of rescheduling it.
          solution.Close.Scheduler = SynchronousScheduler.Instance;
          solution.Close.Advise(solutionLifetime, a =>
          {
            // Captured at request time; with no open solution there is nothing to close.
            var currentSolutionInstance = riderSolutionManager.CurrentSolutionInstance;
            if (currentSolutionInstance == null)
              return;
            
            void CloseSolution()
            {
              // Guards against closing a different solution opened after the request, or closing
              // twice.
              if (riderSolutionManager.CurrentSolutionInstance != currentSolutionInstance)
                return;

              logger.Info("Close solution by signal request...");
              riderSolutionManager.CloseSolution();
            }

            // Queued on both schedulers; whichever runs first closes, and the second finds the
            // instance changed and returns.
            shellRdDispatcher.PriorityGuardedScheduler.Queue(CloseSolution);
            shellRdDispatcher.Queue(CloseSolution);
          });

          var location = CreateSolutionMark(solution.SolutionOpenStrategy.Description);

          logger.Info("Open solution '{0}'", location.Location);

          var solutionOpenHelper = solutionOpenHelperFactory.Create(lifetime, solution.SolutionOpenStrategy);
          // Prepares the open helper on the manager's task scheduler before OpenSolution consumes
          // it.
          solutionOpenHelper.BeforeSolutionOpen(riderSolutionManager.TaskScheduler);

          logger.Info("Set HasBackedSolution = true");
          
          // Both flags are raised before OpenSolution, so observers see loading start first.
          solutionModel.HasBackedSolution.SetValue(true);
          solution.IsLoading.SetValue(true);
          var openedSolution = riderSolutionManager.OpenSolution(location, Pair.Of(solution, solutionOpenHelper));
          // OpenSolution may return null, in which case no stopwatch is attached.
          openedSolution?.PutData(StartLoadingSolutionKey, elapsed);
        });
      }, lifetime, "Wait for shell to load solution");
    }

    private ISolutionMark CreateSolutionMark(RdSolutionDescription description)
    {
      // Providers are asked in order; the first non-null mark wins.
      foreach (var provider in myProviders)
      {
        var solutionMark = provider.TryCreate(description);
        if (solutionMark != null)
        {
          myLogger.Verbose($"Solution mark of type {solutionMark.GetType().Name} was created from provider {provider.GetType().Name}");
          return solutionMark;
        }
      }

      if (description is RdExistingSolution rdExistingSolution)
      {
        var location = rdExistingSolution.SolutionDirectory.ParseVirtualPath(InteractionContext.SolutionContext);
        // An existing solution needs a name; the solution file path is its directory combined with
        // that name.
        var solutionName = rdExistingSolution.SolutionName.Maybe.OrElseThrow(() =>
          new InvalidOperationException("Solution name should be specified"));
        var path = location.Combine(solutionName);
        return myComponentContainer.GetComponent<SolutionMarkFactory>().Create(path);
      }

      if (description is RdVirtualSolution rdVirtualSolution)
      {
        var solutionDirectory = rdVirtualSolution.SolutionDirectory.ParseVirtualPath(InteractionContext.SolutionContext);
        var result = new VirtualSolutionMark(
          solutionDirectory,
          rdVirtualSolution.ProjectFilePaths.Select(x => x.ParseVirtualPath(InteractionContext.SolutionContext)));
        return result;
      }

      if (description is RdTemporarySolution rdTempRiderSolution)
      {
        var solutionDirectory = rdTempRiderSolution.SolutionTempDirectory.ParseVirtualPath(InteractionContext.SolutionContext);
        // A temporary solution becomes a virtual mark over its temp directory with no project
        // files.
        return new VirtualSolutionMark(solutionDirectory, new List<VirtualFileSystemPath>());
      }

      throw new Exception($"Unknown solution description '{description.GetType().Name}'");
    }
  }
}
