/*
 * Opens a backend solution whenever the frontend adds a solution entity to the protocol solution
 * model, and closes it on that entity's Close signal or when its lifetime ends. For each entity
 * the view callback starts a stopwatch, hooks termination and Close, builds a solution mark from
 * the description and runs the open helper. It then raises HasBackedSolution and IsLoading and
 * opens the solution through RiderSolutionManager. The stopwatch is attached to the opened
 * instance under StartLoadingSolutionKey. SolutionLifecycleHost stops it at full startup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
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
    /// Stores the stopwatch started when the protocol solution entity appeared. It is read back
    /// from the solution instance once full startup finishes.
    /// </summary>
    public static readonly Key<Stopwatch> StartLoadingSolutionKey = new Key<Stopwatch>("start.loading.solution");

    private readonly ILogger myLogger;
    private readonly IComponentContainer myComponentContainer;
    private readonly List<ISolutionMarkProvider> myProviders;

    public RiderSolutionWatcher(Lifetime lifetime, ILogger logger, SolutionModel solutionModel,
      RiderSolutionManager riderSolutionManager, SolutionOpenHelperFactory solutionOpenHelperFactory,
      ShellRdDispatcher shellRdDispatcher, IComponentContainer componentContainer,
      IEnumerable<ISolutionMarkProvider> providers)
    {
      myLogger = logger;
      myComponentContainer = componentContainer;
      myProviders = providers.ToList();

      // View runs the callback for each solution entity, with a lifetime that ends when that
      // entity is removed.
      solutionModel.Solutions.View(lifetime, (solutionLifetime, data) =>
      {
        var solution = data.Value;
        var stopWatch = Stopwatch.StartNew();
        // This handler resets HasBackedSolution even when the Close signal already closed the
        // solution.
        solutionLifetime.OnTermination(() =>
        {
          logger.Info("Protocol solution is going away...");
          
          // in case of very fast solution close we can receive lifetime termination before close signal was received
          if (riderSolutionManager.CurrentSolutionInstance != null)
          {
            logger.Info("Try to close solution by lifetime termination (it wasn't closed already by signal)");
            riderSolutionManager.CloseSolution();
          }
          
          logger.Info("Set HasBackedSolution = false");
          solutionModel.HasBackedSolution.SetValue(false);
        });


        // The synchronous scheduler runs the handler on the thread that delivers the signal, where
        // the work is only queued.
        solution.Close.Scheduler = SynchronousScheduler.Instance;
        solution.Close.Advise(solutionLifetime, closeSignal =>
        {
          // The instance is captured so that queued closes can detect that it has already been
          // closed or replaced.
          var currentSolutionInstance = riderSolutionManager.CurrentSolutionInstance;
          if (currentSolutionInstance == null)
            return;
          
          void CloseSolution()
          {
            // CloseSolution is queued on two schedulers, so whichever runs first closes the
            // solution and the later one returns here.
            if (riderSolutionManager.CurrentSolutionInstance != currentSolutionInstance)
              return; // do not close twice

            logger.Info("Close solution by signal request...");
            riderSolutionManager.CloseSolution();
          }

          // Ensure CloseSolution() won't be called at the same call stack as the signal has been fired from.
          // Literally, during protocol message processing - in `Solution.Close` signal listener.
          // CloseSolution() closes current lifetime that in turn invalidates the solution protocol entity
          // that is being processed right now.
          shellRdDispatcher.PriorityGuardedScheduler.Queue(CloseSolution);
          shellRdDispatcher.Queue(CloseSolution);
        });

        var mark = CreateSolutionMark(solution.SolutionOpenStrategy.Description);
        logger.Info("Open solution '{0}'", mark.Location);

        // The helper is created with the component lifetime, not with the per-solution lifetime.
        var helper = solutionOpenHelperFactory.Create(lifetime, solution.SolutionOpenStrategy);
        helper.BeforeSolutionOpen(riderSolutionManager.TaskScheduler);

        logger.Info("Set HasBackedSolution = true");
        solutionModel.HasBackedSolution.SetValue(true);
        solution.IsLoading.SetValue(true);

        // When OpenSolution returns null, no stopwatch is attached to any instance.
        var solutionInstance = riderSolutionManager.OpenSolution(mark, Pair.Of(solution, helper));
        if (solutionInstance != null) 
          solutionInstance.PutData(StartLoadingSolutionKey, stopWatch);
      });
    }

    /// <summary>
    /// Providers are tried in enumeration order, and the first non-null mark wins. Only when all
    /// return null do the built-in description types apply.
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
      
      switch (description)
      {
        case RdExistingSolution existingSolution:
        {
          var directory = existingSolution.SolutionDirectory.ParseVirtualPath();
          // An existing solution without a name throws InvalidOperationException rather than
          // guessing a file.
          var name = existingSolution.SolutionName.Maybe.OrElseThrow(() => new InvalidOperationException("Solution name should be specified"));
          // The name is appended to the directory, so directory "/src/app" and name "App.sln" give
          // "/src/app/App.sln".
          var file = directory / name;
          return myComponentContainer.GetComponent<SolutionMarkFactory>().Create(file);
        }

        case RdVirtualSolution virtualSolution:
        {
          var directory = virtualSolution.SolutionDirectory.ParseVirtualPath();
          var projects = virtualSolution.ProjectFilePaths.Select(x => x.ParseVirtualPath());
          return new VirtualSolutionMark(directory, projects);
        }

        case RdTemporarySolution temporarySolution:
          // A temporary solution gets a virtual mark over its temp directory with no project
          // files.
          return new VirtualSolutionMark(temporarySolution.SolutionTempDirectory.ParseVirtualPath(), new VirtualFileSystemPath[]{});
      }

      // Any description type not matched above is rejected here.
      throw new Exception($"Unknown solution description '{description.GetType().Name}'");
    }
  }
}
