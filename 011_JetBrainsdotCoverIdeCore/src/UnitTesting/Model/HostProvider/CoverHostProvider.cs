/*
 * Adds a test host provider with the id "Cover" that runs each test process under the coverage
 * profiler. The provider composes its own component container once to get the profiler's
 * configuration factory and launcher; each launch gets a CoverHostController with them and with
 * the solution's workspace controller and missing-coverage tracker. RunProcess starts profiling,
 * waits for ResultsHandler to report the end, then tells the tracker whether a snapshot arrived;
 * the handler passes each snapshot's index file to the workspace controller and alerts to the
 * run's output.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Components;
using JetBrains.dotCover.ClientCore.ProfilerLauncher.Model.Interface;
using JetBrains.dotCover.ClientCore.SimpleContainer;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Impl.SolutionCoverage;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.SolutionCoverage;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Identities;
using JetBrains.Profiler.Profile;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.HostProvider
{
  /// <summary>
  /// The "Cover" way of running tests: each test process runs under the coverage profiler, and the
  /// snapshot of each run goes to the solution's coverage.
  /// </summary>
  [UnitTestHostProvider]
  public class CoverHostProvider : IHostProvider
  {
    public const string CoverId = "Cover";

    private readonly IConfigurationFactory myConfigurationFactory;
    private readonly IProfilerLauncher myProfilerLauncher;

    public CoverHostProvider(Lifetime lifetime)
    {
      // A separate container holds the profiler client's shell components; Compose must run before
      // any GetComponent call.
      var container = new ComponentContainer(lifetime, "dotCover");
      ClientCoreComponentsFactory.AddShellComponents(container);
      container.Compose();
      myConfigurationFactory = container.GetComponent<IConfigurationFactory>();
      myProfilerLauncher = container.GetComponent<IProfilerLauncher>();
    }

    public string ID => CoverId;

    /// <summary>
    /// Always available; nothing about the environment is checked.
    /// </summary>
    public HostProviderAvailability GetAvailability() => HostProviderAvailability.Available;

    public ITaskRunnerHostController CreateHostController(IUnitTestLaunch launch) =>
      new CoverHostController(myConfigurationFactory, myProfilerLauncher, launch.Solution.GetComponent<SolutionCoverageWorkspaceController>(),
        launch.Solution.GetComponent<SolutionCoverageMissingCoverageInfoTracker>());
  }

  /// <summary>
  /// Starts a test process under the coverage profiler, with automatic control, so the snapshot
  /// is taken when the process ends; the profiler's alerts go to the run's output.
  /// </summary>
  public class CoverHostController : ITaskRunnerHostController
  {
    private readonly IConfigurationFactory myConfigurationFactory;
    private readonly IProfilerLauncher myProfilerLauncher;
    private readonly SolutionCoverageWorkspaceController myWorkspaceController;
    private readonly SolutionCoverageMissingCoverageInfoTracker myMissingCoverageInfoTracker;

    public CoverHostController(IConfigurationFactory configurationFactory, IProfilerLauncher profilerLauncher,
      SolutionCoverageWorkspaceController workspaceController, SolutionCoverageMissingCoverageInfoTracker missingCoverageInfoTracker)
    {
      myConfigurationFactory = configurationFactory;
      myProfilerLauncher = profilerLauncher;
      myWorkspaceController = workspaceController;
      myMissingCoverageInfoTracker = missingCoverageInfoTracker;
    }

    public async Task<int> RunProcess(IUnitTestRun run, ProcessStartInfo startInfo, Action<string> output)
    {
      // Only the file name, arguments and working directory of startInfo go into the
      // configuration; the environment is passed to StartProfiling separately.
      var configuration = myConfigurationFactory.CreateConfiguration(ConfigurationContext.ProfilingWithTest);
      configuration.SetProcessArgument(startInfo.FileName, startInfo.Arguments, startInfo.WorkingDirectory);
      configuration.SetControlKindSettings(ControlKind.Auto, null);
      var handler = new ResultsHandler(myWorkspaceController, output);
      // Copied into a new dictionary keyed by variable name, so later changes to startInfo do not
      // reach the profiler.
      var environment = startInfo.Environment.ToDictionary(variable => variable.Key, variable => variable.Value);
      var instance = myProfilerLauncher.StartProfiling(configuration, handler, null, environment, null);
      // A launch that ends (the IDE stops it, the solution closes) ends its test process.
      using var running = run.Lifetime.CreateNested();
      running.Lifetime.OnTermination(() =>
      {
        try
        {
          // No process id means nothing to stop; Kill(true) ends the whole process tree.
          if (instance.ProcessId is { } id) Process.GetProcessById(id).Kill(true);
        }
        catch (ArgumentException) { }
        catch (InvalidOperationException) { }
      });
      // Completes when the profiler reports the end of profiling, not directly when the process
      // exits.
      var exitCode = await handler.Finished;
      // The run's tests have coverage in the solution's coverage only when its snapshot came.
      myMissingCoverageInfoTracker.OnCoveredRunFinished(run.Launch.Session, run.Elements, handler.SnapshotReceived);
      return exitCode;
    }

    private sealed class ResultsHandler : IProfilerResultsHandler
    {
      private readonly SolutionCoverageWorkspaceController myWorkspaceController;
      private readonly Action<string> myOutput;
      /// <summary>
      /// Continuations run asynchronously, so RunProcess does not resume inside the profiler
      /// callback that calls TrySetResult.
      /// </summary>
      private readonly TaskCompletionSource<int> myFinished = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);

      public ResultsHandler(SolutionCoverageWorkspaceController workspaceController, Action<string> output)
      {
        myWorkspaceController = workspaceController;
        myOutput = output;
      }

      public Task<int> Finished => myFinished.Task;
      public bool SnapshotReceived { get; private set; }

      public void OnHostAlert(AlertEventArgs args) => myOutput(args.Message);
      public void OnCoreAlert(AlertEventArgs args, int processId, string executable) => myOutput(args.Message);
      public void OnCoreConnected(CoreIdentity coreIdentity, ProfileeProcessInfo profileeProcessInfo) { }
      public void OnLogDone(LogDoneEventArgs args, ProfileeProcessInfo processInfo) { }
      public void OnSnapshotDone(SnapshotDoneEventArgs args, ProfileeProcessInfo processInfo)
      {
        // Can run more than once in a run, once per snapshot; any one is enough for the run to
        // count as covered.
        SnapshotReceived = true;
        myWorkspaceController.AddSnapshot(args.IndexFile);
      }
      /// <summary>
      /// The exit code is read without waiting and an unknown code becomes -1; TrySetResult ignores
      /// a second report instead of throwing.
      /// </summary>
      public void OnProfilingFinished(ExitCodeGetter exitCodeGetter) => myFinished.TrySetResult(exitCodeGetter(TimeSpan.Zero) ?? -1);
    }
  }
}
