/*
 * Runs code inspections over a set of project files on a background read and passes each found
 * issue to a caller-supplied consumer, reporting the outcome through a TaskCompletionSource. Both
 * public runs go through RunUnderProgress, which ties a background progress indicator to a child
 * lifetime and ends that lifetime once the work task completes. The work is split into one
 * task-barrier job per project file, and each job keeps only source files whose target framework
 * passes a filter built from a semicolon-separated moniker string. Local inspections suspend the
 * daemon and run only the inspect-code daemon, while find-code-issues reuses solution-wide
 * analysis results where enabled and also runs global warnings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.Controls;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.FileImages;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.InspectCode;
using JetBrains.MelbeTra.Daemon.UsageChecking;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.I18n.Services.Resources;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using NuGet.Frameworks;

namespace JetBrains.Rider.Backend.Features.StaticAnalysis {
  [SolutionComponent]
  public class StaticAnalysisRunner {
    /// <summary>
    /// Both runs write to this one property, so it shows the (current, total, project name) of
    /// whichever job wrote last.
    /// </summary>
    public IProperty<InspectCodeProgress> Progress { get; }
    private readonly IssueClasses myIssueClasses;
    private readonly FileImages myFileImages;
    private readonly ISolution mySolution;
    private readonly Lifetime myLifetime;

    [NotNull]
    private readonly SolutionAnalysisService myAnalysisService;

    private readonly DaemonEnablePolicy myDaemonEnablePolicy;
    private readonly ILogger myLogger;
    private readonly IShellLocks myLocks;

    public StaticAnalysisRunner(IssueClasses issueClasses, FileImages fileImages, ISolution solution, Lifetime lifetime,
      SolutionAnalysisService analysisService, DaemonEnablePolicy daemonEnablePolicy, ILogger logger,
      IShellLocks locks) {
      myIssueClasses = issueClasses;
      myFileImages = fileImages;
      mySolution = solution;
      myLifetime = lifetime;
      myAnalysisService = analysisService;
      myDaemonEnablePolicy = daemonEnablePolicy;
      myLogger = logger;
      myLocks = locks;

      Progress = new Property<InspectCodeProgress>("InspectCodeFinder.Progress");
    }

    /// <summary>
    /// The promise resolves to true on success, to false when the run was cancelled, and to true
    /// for any other failure. The Task from RunUnderProgress is not returned, so callers see the
    /// outcome only through the promise.
    /// </summary>
    public TaskCompletionSource<bool> RunLocalInspections(IProjectFile[] projectFiles, string targetFrameworks,
      Action<IIssue> issueConsumer) {
      var promise = new TaskCompletionSource<bool>();
      RunUnderProgress(progressIndicator => {
        return ShellLifetimes.StartBackgroundRead(myLifetime, () => {
          // The daemon stays suspended for the whole background read, including the barrier jobs,
          // and is resumed when the using block disposes the cookie.
          using (((DefaultDaemon)DaemonBase.GetInstance(mySolution)).Suspend()) {
            try {
              var filter = GetFrameworkFilter(targetFrameworks);
              var current = 0;
              var total = projectFiles.Length;

              // Starts at 0 of total with no project name before any job has run.
              Progress.SetValue(new InspectCodeProgress(current, total, string.Empty));
              progressIndicator.StartStop(total, Strings.Qodana_LocalInspections_Text, () => {
                // Enqueues one job per project file. The barrier lives until the solution closes,
                // not until the run's own lifetime ends.
                using (var barrier = CreateTaskBarrier()) {
                  foreach (var projectFile in projectFiles) {
                    barrier.EnqueueJob(() => {
                      // Jobs may run on different threads, so the counter is bumped atomically. It
                      // counts project files started, not finished: with 3 files, the first job
                      // reports 1 of 3.
                      Progress.SetValue(new InspectCodeProgress(Interlocked.Increment(ref current), total,
                        projectFile.Name));

                      // A project file can map to several source files, one per target framework,
                      // and only those that pass the filter are inspected.
                      var sourceFiles =
                        projectFile.ToSourceFiles().ToList().Where(x => filter(x.PsiModule.TargetFrameworkId.NuGetFramework));
                      foreach (var file in sourceFiles) {
                        progressIndicator.CurrentItemText =
                          $"Inspecting {file.DisplayName} for {file.PsiModule.TargetFrameworkId.GetUIPresentation()}";
                        try {
                          new InspectCodeDaemon(myIssueClasses, file, myFileImages)
                            .DoHighlighting(issueConsumer: issueConsumer);
                        }
                        catch (Exception e) {
                          // The error is logged with the file name and then rethrown, which ends
                          // this job. The finally block still advances the indicator, once per
                          // source file.
                          myLogger.Error(e, $"Exception while executing local inspections on file {file.DisplayName}");
                          throw;
                        }
                        finally {
                          progressIndicator.Advance();
                        }
                      }
                    });
                  }
                }
              });
              promise.SetResult(true);
            }
            catch (Exception e) {
              // The exception is rethrown after the promise is set, so the background task still
              // faults while awaiting callers get a result.
              var isCancelled = e.IsOperationCanceled();
              myLogger.Error(e, $"Exception while executing local inspections. Analysis will be restarted: ${isCancelled}");
              promise.SetResult(!isCancelled);
              throw;
            }
          }
        });
      });

      return promise;
    }

    public TaskCompletionSource<bool> RunFindCodeIssues(IProjectFile[] projectFiles, string targetFrameworks,
      Action<IIssue> issueConsumer) {
      var promise = new TaskCompletionSource<bool>();
      RunUnderProgress(progressIndicator => {
        return ShellLifetimes.StartBackgroundRead(myLifetime, () => {
          try {
            var filter = GetFrameworkFilter(targetFrameworks);
            // Fails the assertion if the solution has no analysis manager.
            var solutionAnalysisManager = Assertion.NotNull(SolutionAnalysisManager.GetInstance(mySolution),
              "SolutionAnalysisManager.GetInstance(mySolution)");
            var usageChecker = myAnalysisService.UsageChecker;
            var current = 0;
            var total = projectFiles.Length;

            Progress.SetValue(new InspectCodeProgress(current, total, string.Empty));
            progressIndicator.StartStop(total, Strings.Qodana_InspectCodeFinder_Text, () => {
              using (var barrier = CreateTaskBarrier()) {
                foreach (var projectFile in projectFiles) {
                  barrier.EnqueueJob(() => {
                    Progress.SetValue(new InspectCodeProgress(Interlocked.Increment(ref current), total,
                      projectFile.Name));

                    var sourceFiles = projectFile.ToSourceFiles().ToList()
                      .Where(x => filter(x.PsiModule.TargetFrameworkId.NuGetFramework));
                    foreach (var file in sourceFiles) {
                      // Sets the compilation context to this file's resolve context for one loop
                      // iteration only.
                      using var _ = CompilationContextCookie.GetOrCreate(file.ResolveContext);
                      progressIndicator.CurrentItemText =
                        $"Inspecting {projectFile.Name} for {projectFile.GetPsiModule().TargetFrameworkId.GetUIPresentation()}";
                      // When solution-wide analysis covers the file, its collected issue set is
                      // read instead of running a fresh inspection.
                      if (myDaemonEnablePolicy.IsSwaEnabled(file)) {
                        solutionAnalysisManager.CollectIssuesFromSolutionAnalysis(solutionAnalysisManager.IssueSet,
                          file, issue => issueConsumer(issue));
                      }
                      else {
                        new InspectCodeDaemon(myIssueClasses, file, myFileImages)
                          .DoHighlighting(issueConsumer: issueConsumer);
                      }

                      // Global warnings are collected in addition to the local issues, with a null
                      // progress indicator so the shared indicator is not touched.
                      if (file.IsFileForGlobalAnalysis()) {
                        mySolution.RunGlobalWarningsDaemon(
                          progressIndicator: NullProgressIndicator.Create(),
                          file,
                          usageChecker: usageChecker,
                          issue => issueConsumer(issue));
                      }
                    }

                    // Advanced once per project file, matching the total given to StartStop.
                    progressIndicator.Advance();
                  });
                }
              }
            });
            promise.SetResult(true);
          }
          catch (Exception e) {
            var isCancelled = e.IsOperationCanceled();
            myLogger.Error(e, $"Exception while executing Run Find Code Issues. Analysis will be restarted: ${isCancelled}");
            promise.SetResult(!isCancelled);
            throw;
          }
        });
      });

      return promise;
    }

    /// <summary>
    /// Builds a predicate over NuGet frameworks. For example, "net6.0;netstandard2.0" keeps only
    /// those two, "!net472" keeps everything except net472, and null or empty keeps everything.
    /// Blank entries are skipped, and mixing included and excluded entries throws.
    /// </summary>
    private static Func<NuGetFramework, bool> GetFrameworkFilter(string frameworkMonikers) {
      if (StringUtil.IsNullOrEmpty(frameworkMonikers)) {
        return _ => true;
      }

      var splitMonikers = frameworkMonikers.Split(';');
      var includeFrameworks = new List<NuGetFramework>();
      var excludeFrameworks = new List<NuGetFramework>();
      foreach (var moniker in splitMonikers) {
        if (string.IsNullOrWhiteSpace(moniker))
          continue;
        var isIncluded = !moniker.StartsWith("!");
        var framework = NuGetFramework.Parse(isIncluded ? moniker : moniker.Substring(1));
        if (isIncluded) {
          includeFrameworks.Add(framework);
        }
        else {
          excludeFrameworks.Add(framework);
        }
      }

      if (includeFrameworks.Count > 0 && excludeFrameworks.Count > 0) {
        throw new ArgumentException("Target frameworks should contain only included or excluded frameworks!");
      }

      // Exactly one list can be non-empty here. With includes, a framework passes only if it is
      // listed. With excludes, it passes unless it is listed. If both lists are empty, for example
      // with "; ;", every framework passes.
      return framework =>
        includeFrameworks.Any(f => f.Equals(framework)) && excludeFrameworks.IsEmpty() ||
        !excludeFrameworks.Any(f => f.Equals(framework)) && includeFrameworks.IsEmpty();
    }

    /// <summary>
    /// Creates a child lifetime that owns the progress indicator. After the action's task completes
    /// in any state, that lifetime is terminated through the lock queue, unless it has already
    /// ended. The continuation is passed myLifetime as its cancellation token, so it is skipped
    /// once the component's lifetime ends.
    /// </summary>
    private Task RunUnderProgress(Func<IProgressIndicator, Task> action) {
      var ld = Lifetime.Define(myLifetime, "Run inspections");
      var progressIndicator = CreateProgressIndicator(ld.Lifetime);

      return action(progressIndicator).ContinueWith(_ => {
          if (ld.Status != LifetimeStatus.Alive) return;
          myLocks.ExecuteOrQueue(ld.Lifetime, "RunInspections_TerminateLifetime", () => ld.Terminate());
        },
        myLifetime);
    }

    /// <summary>
    /// The indicator lives only as long as the given lifetime, so ending the run's lifetime removes
    /// it.
    /// </summary>
    private IProgressIndicator CreateProgressIndicator(Lifetime lifetime) {
      return mySolution.GetComponent<IBackgroundProgressIndicatorManager>().CreateBackgroundProgress(lifetime,
        Strings.Qodana_InspectCode_Text);
    }

    private TaskBarrier CreateTaskBarrier() {
      // Bound to the solution-close lifetime, so the barrier outlives any single run's lifetime.
      return mySolution.Locks.Tasks.CreateBarrier(mySolution.GetSolutionLifetimes().UntilSolutionCloseLifetime);
    }
  }
}
