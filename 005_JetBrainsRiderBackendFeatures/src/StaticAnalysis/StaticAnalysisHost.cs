/*
 * Bridges a client protocol model for static analysis to the backend. It writes client-requested
 * inspection severities into a dedicated settings layer, gathers an announced file scope in
 * chunks, and starts local inspections or code-issue searches over that scope. Every run request
 * goes through one sequential scheduler and then, on the main thread, waits for its readiness
 * awaiters before the runner starts. Issues and progress from the runner are converted and fired
 * back through the RD dispatcher. The model flags IsConfigApplied, IsScopeApplied, IsReady and
 * IsWriteLockLogged report the handshake state, and ResetConfiguration returns them and the scope
 * to their initial values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Calculated.Extensions;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Application.Settings.Logging;
using JetBrains.Application.Settings.Storage;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.RunInspection;
using JetBrains.MelbeTra.Feature.Services.DeferredCaches;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.GeneratedCode;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Rider.Model.StaticAnalysis;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using Severity = JetBrains.MelbeTra.Feature.Services.Daemon.Severity;

namespace JetBrains.Rider.Backend.Features.StaticAnalysis;

/// <summary>
/// Every subscription made in the constructor is bound to the solution's until-close lifetime, so
/// all handlers detach when the solution closes.
/// </summary>
[SolutionComponent]
public class StaticAnalysisHost
{
  private readonly StaticAnalysisModel myModel;
  private readonly RdDispatcher myRdDispatcher;
  private readonly ISettingsLogger mySettingsLogger;
  private readonly SolutionModel mySolutionModel;
  private readonly ILogger myLogger;
  private readonly ProjectModelViewHost myProjectModelViewHost;
  /// <summary>
  /// One scheduler serialises the run requests and the deferred-cache readiness checks, so a queued
  /// run and a check in WhenDeferredCachesAreReady never execute at the same time.
  /// </summary>
  private readonly SequentialScheduler mySequentialScheduler;
  private readonly DeferredCacheController myDeferredCacheController;

  public StaticAnalysisHost(ISolution solution, QodanaSettingsMountPointProvider mpp,
    RdDispatcher rdDispatcher, ISettingsLogger settingsLogger, ICalculatedSettingsSchema calculatedSettingsSchema,
    SolutionAnalysisConfiguration sweaConfiguration,
    SettingsChangeDispatch settingsChangeDispatch, SolutionModel solutionModel, ILogger logger, IShellLocks locks,
    StaticAnalysisRunner runner, ProjectModelViewHost projectModelViewHost)
  {
    var model = solution.GetProtocolSolution().GetStaticAnalysisModel();
    myModel = model;
    myRdDispatcher = rdDispatcher;
    mySettingsLogger = settingsLogger;
    mySolutionModel = solutionModel;
    myLogger = logger;
    myProjectModelViewHost = projectModelViewHost;
    mySequentialScheduler = new SequentialScheduler("DeferredCacheController", solution.Locks.Tasks.Scheduler);
    myDeferredCacheController = solution.GetComponent<DeferredCacheController>();

    logger.Verbose("Init StaticAnalysis host");

    var lifetime = solution.GetSolutionLifetimes().UntilSolutionCloseLifetime;
    var store = solution.GetSettingsStore();
    // Writes through this store are bound only to the provider's writable mount point, so
    // configured severities land in that one layer and ResetSettingsLayer can erase them without
    // touching other layers.
    var contextBoundSettingsStore = store.SettingsStore
      .BindToMountPointsTransient(ImmutableContextBoundMountPoints.Create(mpp.WritableStorageMountPoint));
    // Placeholder nested lifetime; the write-lock logging handler replaces it on each enable and
    // terminates it on disable.
    var writeLockAssertLifeTime = Lifetime.Define(lifetime);

    // Accumulates the announced scope in chunks; it is filled and cleared only on the shell lock
    // thread or in the reset handler, and the runs collect their files from it.
    var scopeDef = new List<int>();

    model.ConfigureInspections.Advise(lifetime, configurations =>
    {
      // Erasing the layer first makes each configuration replace the previous one, so severities
      // absent from the new list do not linger.
      ResetSettingsLayer(mpp, store, lifetime);

      foreach (var (id, severity) in configurations)
      {
        contextBoundSettingsStore.SetIndexedValue((HighlightingSettings settings) => settings.InspectionSeverities, id,
          ProtocolToSeverity(severity));
      }

      // Every configuration also forces these two settings, whatever severities were sent.
      contextBoundSettingsStore.SetValue(calculatedSettingsSchema, HighlightingSettingsAccessor.SweaWarningsMode, SweaWarningsMode.Errors);
      contextBoundSettingsStore.SetValue(calculatedSettingsSchema, HighlightingSettingsAccessor.RunLongAnalysisInSwa, true);

      logger.Verbose("Config written to the layer");

      // IsConfigApplied is raised only after the pending settings change has propagated and the
      // solution is still open, and it is set through the dispatcher queue.
      settingsChangeDispatch.CurrentActivity.ContinueWith(_ =>
      {
        if (!lifetime.IsAlive)
          return;

        logger.Verbose("Config applied to the layer");
        myRdDispatcher.Queue(() => model.IsConfigApplied.Value = true);
      });
    });

    model.AnnounceScope.Advise(lifetime, announcement =>
    {
      // Chunks are appended in arrival order; for example, Total 5 with chunks of 3 then 2 gives
      // counts 3 and 5, and only the second sets IsScopeApplied, because the check is for exact
      // equality with Total.
      locks.ExecuteOrQueue("StaticAnalysisHost::AnnounceScope",
        () =>
        {
          scopeDef.AddRange(announcement.Chunk);
          if (scopeDef.Count == announcement.Total)
            model.IsScopeApplied.Value = true;
        });
    });

    model.RunLocalInspections.Advise(lifetime, targetFrameworks =>
    {
      mySequentialScheduler.Queue(() =>
      {
        // Local inspections wait only for deferred caches, while both code-issue handlers below
        // also wait for the solution analysis model.
        RunInspectionsAsyncOnMain("Local Inspections", scopeDef, targetFrameworks,
          lifetime: lifetime, awaiters: new Func<Lifetime, Task<bool>>[] { WhenDeferredCachesAreReady },
          asyncInspectionRun: runner.RunLocalInspections);
      });
    });

    model.RunFindCodeIssues.Advise(lifetime, targetFrameworks =>
    {
      mySequentialScheduler.Queue(() =>
      {
        RunInspectionsAsyncOnMain("Find Code Issues",  scopeDef, targetFrameworks, 
          lifetime: lifetime, awaiters: new Func<Lifetime, Task<bool>>[] { WhenSolutionModelReady, WhenDeferredCachesAreReady }, runner.RunFindCodeIssues);
      });
    });
    
    model.RunFindCodeIssuesAllFiles.Advise(lifetime, targetFrameworks =>
    {
      mySequentialScheduler.Queue(() =>
      {
        // This variant ignores the announced scope files passed in and hands the runner every file
        // collected from the whole solution.
        RunInspectionsAsyncOnMain("Find Code Issues", scopeDef, targetFrameworks, 
          lifetime: lifetime, awaiters: new Func<Lifetime, Task<bool>>[] { WhenSolutionModelReady, WhenDeferredCachesAreReady }, 
          asyncInspectionRun: (_, frms, action) => runner.RunFindCodeIssues(CollectFilesInProject(solution), frms, action));
      });
    });

    // After a reset the scope list is empty, so the next run falls back to the whole current
    // solution.
    model.ResetConfiguration.Advise(lifetime, _ =>
    {
      ResetSettingsLayer(mpp, store, lifetime);
      model.IsConfigApplied.Value = false;
      model.IsScopeApplied.Value = false;
      model.IsReady.Value = true;
      scopeDef.Clear();
    });

    model.WriteLockLogging.Advise(lifetime, enable =>
    {
      // Acts only on a real state change; enabling while already logged, or disabling while not
      // logged, does nothing.
      if (enable && !model.IsWriteLockLogged.Value)
      {
        writeLockAssertLifeTime = Lifetime.Define(lifetime);
        // The opening action runs now and returns the handler that the closing action unsubscribes
        // when the lifetime ends; the actual subscription waits until the solution analysis
        // configuration has loaded once.
        writeLockAssertLifeTime.Lifetime.Bracket(() =>
        {
          sweaConfiguration.Loaded.WhenTrueOnce(lifetime, () =>
          {
            logger.Verbose("Log acquiring write locks");
            locks.ContentModelLocks.BeforeAcquiringWriteLock += BeforeAcquireWriteLock; 
          });
          model.IsWriteLockLogged.Value = true;
          return new EventHandler<BeforeAcquiringWriteLockEventArgs>(BeforeAcquireWriteLock);
        }, handler =>
        {
          locks.ContentModelLocks.BeforeAcquiringWriteLock -= handler;
          model.IsWriteLockLogged.Value = false;
          logger.Verbose("Write lock logging terminated");
        });
      }
      else if (!enable && model.IsWriteLockLogged.Value)
        writeLockAssertLifeTime.Terminate();
    });

    // Initial handshake state: nothing configured or scoped yet, and the host reports ready.
    model.IsWriteLockLogged.Value = false;
    model.IsConfigApplied.Value = false;
    model.IsScopeApplied.Value = false;
    model.IsReady.Value = true;

    void BeforeAcquireWriteLock(object? a, BeforeAcquiringWriteLockEventArgs args)
    {
      logger.Warn($"Asking for writer lock unexpected ({args.CallerInfo})");
    }
    
    runner.Progress.Change.Advise(lifetime, args =>
    {
      // The change argument may carry no new value; such changes fire nothing.
      myRdDispatcher.Queue(() => // dispatch progress to the main thread
      {
        var x = args.GetNewOrNull();
        if (x != null)
          model.ConsumeInspectProgress.Fire(new InspectProgress(x.Current, x.Total, x.FileName));
      });
    });
  }

  /// <summary>
  /// Runs on the main thread under the given lifetime. It awaits the awaiters in order, collects
  /// the files, runs the inspection, and then either clears IsReady or schedules a repeat of itself
  /// with the same arguments.
  /// </summary>
  private async Task RunInspectionsAsyncOnMain(string type, List<int> scopeDef, string targetFrameworks,
    Lifetime lifetime, Func<Lifetime, Task<bool>>[] awaiters, Func<IProjectFile[], string, Action<IIssue>, TaskCompletionSource<bool>> asyncInspectionRun) =>
    await ShellLifetimes.StartMainUnguarded(lifetime, async () =>
    {
      foreach (var awaiter in awaiters)
      {
        var wait = await awaiter(lifetime);
        // A false result is only logged; the run continues.
        if (!wait)
          myLogger.Error("AsyncInspectionRun: awaiter");
      }
      // The announced scope's items of the project view, or the whole solution where none was announced.
      var files = scopeDef.Count == 0
        ? CollectFilesInProject(myProjectModelViewHost.GetCurrentSolution())
        : scopeDef.SelectMany(myProjectModelViewHost.GetItemsById).SelectMany(CollectFilesInProject).Distinct().ToArray();
      // Starting at true means an exception from the run still clears IsReady in the finally block
      // before being rethrown.
      var restart = true;
      try
      {
        myLogger.Verbose("AsyncInspectionRun: before");
        restart = await asyncInspectionRun(files, targetFrameworks, IssueConsumer).Task;
        myLogger.Verbose("AsyncInspectionRun: after");
      }
      catch (Exception ex)
      {
        myLogger.Error(ex, $"Exception while executing {type}");
        throw;
      }
      finally
      {
        myLogger.Verbose($"{type} finished. Restart needed: {!restart}");

        // A true result from the run clears IsReady. A false result re-queues the whole run, which
        // repeats the awaiters and recollects files from the current scope.
        if (restart)
          myModel.IsReady.Value = false;
        else
        {
          mySequentialScheduler.Queue(() =>
          {
            RunInspectionsAsyncOnMain(type, scopeDef, targetFrameworks, lifetime, awaiters, asyncInspectionRun);
          });
        }
      }
    });
  
  private Task<bool> WhenDeferredCachesAreReady(Lifetime lifetime)
  {
    myLogger.Verbose("DeferredCacheController: Await started");
    // Asynchronous continuations keep SetResult inside FinishWaiting from running the awaiting run
    // inline on the sequential scheduler.
    var promise = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    var newLifetime = lifetime.CreateNested();

    myDeferredCacheController.CompletedOnce.Change
      .Advise(newLifetime.Lifetime, _ => mySequentialScheduler.Queue(FinishWaiting));

    myDeferredCacheController.IsProcessing.Change
      .Advise(newLifetime.Lifetime, () => mySequentialScheduler.Queue(FinishWaiting));

    // This initial check resolves the promise when the controller is already idle and clean, a
    // case in which no change event may ever fire.
    mySequentialScheduler.Queue(FinishWaiting);
    return promise.Task;

    void FinishWaiting()
    {
      // Once the nested lifetime has ended, either because the outer lifetime ended or because the
      // promise was already resolved, later queued checks return here. In the first case the
      // promise stays pending.
      if (!newLifetime.Lifetime.IsAlive)
      {
        myLogger.Verbose("DeferredCacheController: Lifetime terminated");
        return;
      }

      var isCompletedOnce = myDeferredCacheController.CompletedOnce.Value;
      var isProcessing = myDeferredCacheController.IsProcessing.Value;
      var hasDirtyFiles = myDeferredCacheController.HasDirtyFiles();
      // Waiting continues until caches have completed once, and while caches are processing or any
      // file is dirty; each change of CompletedOnce or IsProcessing queues another check, so the
      // promise resolves on the first check that finds the controller idle and clean.
      if (!isCompletedOnce || isProcessing || hasDirtyFiles)
      {
        myLogger.Verbose(
          $"DeferredCacheController: completedOnce {isCompletedOnce} isProcessing {isProcessing} hasDirtyFiles {hasDirtyFiles}");
        return;
      }

      myLogger.Verbose("DeferredCacheController: End. Analysis can now proceed");
      // Terminating before SetResult removes both subscriptions, so the promise is resolved at
      // most once.
      newLifetime.Terminate();
      myLogger.Verbose("DeferredCacheController: Terminate lifetime");
      promise.SetResult(true);
      myLogger.Verbose("DeferredCacheController: Resolve promise");
    }
  }

  private Task<bool> WhenSolutionModelReady(Lifetime lifetime)
  {
    myLogger.Verbose("SolutionModelReady: Await started");
    var promise = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    // Returning true from the handler ends the subscription. If the lifetime ends before Ready
    // becomes true, the promise stays pending.
    mySolutionModel.GetCurrentSolution().GetSolutionAnalysisModel().Ready.AdviseUntil(lifetime, newValue =>
    {
      if (!newValue) return false;
      myLogger.Verbose("SolutionModelReady: End. Analysis can now proceed");
      promise.SetResult(true);
      return true;
    });

    return promise.Task;
  }

  /// <summary>
  /// The runner calls this once per issue. Conversion happens in the dispatcher's queue, and issues
  /// that convert to null are dropped.
  /// </summary>
  private void IssueConsumer(IIssue issue)
  {
    myRdDispatcher.Queue(() =>
    {
      var problem = ConvertProblem(issue);
      if (problem != null)
        myModel.ConsumeIssue.Fire(problem);
    });
  }

  private void ResetSettingsLayer(QodanaSettingsMountPointProvider qodanaSettingsMountPointProvider,
    IContextBoundSettingsStore store, Lifetime lifetime)
  {
    myLogger.Verbose("Resetting config");
    // The erase runs inside a nested transaction and takes effect when the transaction is
    // committed.
    var nestedStore = store.SettingsStore.CreateNestedTransaction(lifetime, "ResetSettings");

    qodanaSettingsMountPointProvider.WritableStorageMountPoint.MountEraseSubtreeSlow(
      new KeyPathComponents(), nestedStore.MountingPointsTransaction, mySettingsLogger.Logger);

    nestedStore.CommitTransaction();
  }

  private IProjectFile[] CollectFilesInProject(IProjectModelElement element)
  {
    // The visitor is given the solution's daemon excluded-files manager and walks the element
    // under a read lock; the element may be a single project-view item or a whole solution.
    var collector = new CollectFilesVisitor(DaemonExcludedFilesManager.GetInstance(element.GetSolution()), false);

    using (ReadLockCookie.Create())
    {
      element.Accept(collector);
    }

    return collector.Files.ToArray();
  }

  private ReportedProblem? ConvertProblem(IIssue issue)
  {
    // Reads the PSI file, its document and its module under a read lock.
    using (ReadLockCookie.Create())
    {
      var psiSourceFile = issue.File.File;
      var uri = psiSourceFile.GetLocation().ToUri();
      var nullableRange = issue.Range;
      // An issue without a range has no position to report and is skipped.
      if (nullableRange == null) return null;
      var range = nullableRange.Value;
      var coords = psiSourceFile.Document.GetCoordsByOffset(range.StartOffset);
      var problemClass = GetProblemClass(issue);
      // Issues whose type has no configurable severity id are skipped as well.
      if (problemClass == null) return null;
      var highlightingText = psiSourceFile.Document.GetText(range);
      var projectFileString = uri.ToString();
      var targetFrameworkString = psiSourceFile.PsiModule.TargetFrameworkId.GetUIPresentation();
      // The line is shifted to one-based with Plus1, while the column is passed unchanged.
      return new ReportedProblem(projectFileString,
        targetFrameworkString,
        (int)coords.Line.Plus1(),
        (int)coords.Column,
        range.Length,
        psiSourceFile.PsiModule.DisplayName,
        psiSourceFile.PsiModule.ContainingProjectModule?.Name,
        problemClass,
        highlightingText,
        psiSourceFile.LanguageType.PresentableName,
        issue.Message);
    }
  }

  private ProblemClass? GetProblemClass(IIssue issue)
  {
    // The configurable severity id becomes the problem class id that clients use to set severities
    // through ConfigureInspections.
    var id = issue.IssueType.ConfigurableSeverityId;
    if (id == null)
      return null;

    var name = issue.IssueType.Presentation ?? "";
    var defaultSeverity = SeverityToProtocol(issue.GetSeverity());

    return new ProblemClass(name, id, defaultSeverity);
  }

  /// <summary>
  /// OFF, DO_NOT_SHOW and INVISIBLE all collapse to NONE, and SUGGESTION is reported as
  /// WEAK_WARNING; any other value throws.
  /// </summary>
  public static InspectionSeverity SeverityToProtocol(Severity severity)
  {
    return severity switch
    {
      Severity.OFF => InspectionSeverity.NONE,
      Severity.DO_NOT_SHOW => InspectionSeverity.NONE,
      Severity.INVISIBLE => InspectionSeverity.NONE,
      Severity.HINT => InspectionSeverity.HINT,
      Severity.SUGGESTION => InspectionSeverity.WEAK_WARNING,
      Severity.WARNING => InspectionSeverity.WARNING,
      Severity.ERROR => InspectionSeverity.ERROR,
      _ => throw new ArgumentOutOfRangeException(nameof(severity), "Unsupported inspection severity")
    };
  }
  
  /// <summary>
  /// NONE maps back to DO_NOT_SHOW, so a round trip turns OFF into NONE and then into DO_NOT_SHOW,
  /// not OFF.
  /// </summary>
  private static Severity ProtocolToSeverity(InspectionSeverity severity)
  {
    return severity switch
    {
      InspectionSeverity.NONE => Severity.DO_NOT_SHOW,
      InspectionSeverity.HINT => Severity.HINT,
      InspectionSeverity.WEAK_WARNING => Severity.SUGGESTION,
      InspectionSeverity.WARNING => Severity.WARNING,
      InspectionSeverity.ERROR => Severity.ERROR,
      _ => throw new ArgumentOutOfRangeException(nameof(severity), "Unsupported protocol severity")
    };
  }
}
