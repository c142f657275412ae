using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Rider.PMC.PowerShell;
using Xunit;

// The test plays the IDE's frontend: it listens for the backend, which its host starts with a
// solution folder of two projects, asks the backend for the console's server as the IDE does, and
// starts the console (PowerShell with the module imported, initialized with that server's port).
public sealed class GetProjectJobTests : IDisposable
{
  // The host as its own project builds it: beside this test, whose folder holds the console's
  // module too, the host would load the module as one of its plug-ins.
  private static readonly string HostDll = HostBuildOutput();
  private readonly LifetimeDefinition myLifetime = Lifetime.Define();
  private Process myBackend;

  public void Dispose()
  {
    PsModuleExecutionContext.Terminate();
    myLifetime.Terminate();
    if (myBackend == null) return;
    if (!myBackend.WaitForExit(30_000)) myBackend.Kill(true);
    myBackend.Dispose();
  }

  private static string HostBuildOutput()
  {
    var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
    var root = output.Parent!.Parent!.Parent!.Parent!.Parent!.FullName;
    return Path.Combine(root, "stubs", "BackendHost", "bin", output.Parent.Name, output.Name, "BackendHost.dll");
  }

  private static void Eventually(Func<bool> condition, string what) =>
    Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromMinutes(2)), what);

  // Get-Project -All: the plug-in's processor names the solution's projects and its DTE host gives
  // each one's name and file to the console.
  [Fact]
  public void GetProjectWritesTheSolutionsProjects()
  {
    var lifetime = myLifetime.Lifetime;
    var folder = Solution.Create();
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var shellModel = new RdShellModel(lifetime, protocol);
    var solutionModel = new SolutionModel(lifetime, protocol);
    RdFrontendBackendModel model = null;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => model = solution.GetRdFrontendBackendModel());
    myBackend = Process.Start("dotnet", new[] { HostDll, "/Port=" + wire.Port, folder });
    lifetime.OnTermination(() => shellModel.ShutdownRequest.Value = true);

    Eventually(() => model != null, "the backend opened no solution");
    var start = (IRdCall<Unit, PSConnectionInfo>)model.StartPsModuleBackendServer;
    PSConnectionInfo connection = null;
    // The call fails while the plug-in has not set its handler yet.
    Eventually(() =>
    {
      var result = start.Start(lifetime, Unit.Instance).AsTask();
      try
      {
        return result.Wait(TimeSpan.FromSeconds(5)) && (connection = result.Result) != null;
      }
      catch (AggregateException)
      {
        Thread.Sleep(100);
        return false;
      }
    }, "the backend started no console server");

    using var console = System.Management.Automation.PowerShell.Create();
    console.AddScript("param($module, $port) Import-Module $module; " +
                      "[JetBrains.Rider.PMC.PowerShell.PsModuleExecutionContext]::Initialize($port, 'Terminal', $Host, $PSVersionTable.PSVersion.Major)")
      .AddArgument(typeof(PsModuleExecutionContext).Assembly.Location).AddArgument(connection.Port).Invoke();
    console.Commands.Clear();
    console.AddScript("Get-Project -All | ForEach-Object { $_.Name + '|' + $_.FullName }");
    var output = console.Invoke().Select(o => o.ToString()).OrderBy(o => o).ToArray();

    Assert.Empty(console.Streams.Error);
    Assert.Equal(Solution.ProjectNames.Select(n => n + "|" + Path.Combine(folder, n, n + ".csproj")), output);
  }
}
