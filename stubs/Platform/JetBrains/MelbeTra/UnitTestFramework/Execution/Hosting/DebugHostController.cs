// Stand-in for the vendor platform's DebugHostController: starts a launch's test processes under the debugger, through the unit-test debug host.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Application.Processes;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.DebuggerFacade;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public class DebugHostController : ITaskRunnerHostController
  {
    private readonly ISolutionProcessStartInfoPatcher myPatcher;

    public DebugHostController(IUnitTestLaunch launch, IDebuggerFacade debuggerFacade, ISolutionProcessStartInfoPatcher patcher, ILogger logger)
    {
      Launch = launch;
      myPatcher = patcher;
    }

    public IUnitTestLaunch Launch { get; }

    protected virtual DebugSessionDescriptor PrepareDebugSessionDescriptor(IUnitTestRun run, ProcessStartInfo startInfo) =>
      new DebugSessionDescriptor(startInfo, run.TargetFrameworkId?.IsNetCoreApp ?? false);

    public async Task<int> RunProcess(IUnitTestRun run, ProcessStartInfo startInfo, Action<string> output)
    {
      var descriptor = PrepareDebugSessionDescriptor(run, myPatcher.Patch(startInfo));
      foreach (var (key, value) in descriptor.EnvironmentVariables) startInfo.Environment[key] = value;
      var debugHost = Launch.Solution.GetComponent<IUnitTestDebugHost>();
      using var session = await debugHost.CreateProcess(run, startInfo);
      session.OutputLineRead += line => output(line);
      var exited = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
      session.Exited += (_, code) => exited.TrySetResult(code);
      await session.Start(run.Lifetime.ToCancellationToken());
      return await exited.Task;
    }
  }
}
