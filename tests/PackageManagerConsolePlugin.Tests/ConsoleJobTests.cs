using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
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

// The tests play the IDE's frontend: it listens for the backend, which its host starts with a
// solution folder of two projects (the first references a package of the folder's feed), asks the
// backend for the console's server as the IDE does, and starts the console (PowerShell with the
// module imported, initialized with that server's port). The module's context is one for the
// process, as the IDE starts a PowerShell for each console: the tests share that console.
public sealed class ConsoleJobTests : IClassFixture<ConsoleJobTests.Console>
{
  private readonly Console myConsole;

  public ConsoleJobTests(Console console) { myConsole = console; }

  public sealed class Console : IDisposable
  {
    // The host as its own project builds it: beside this test, whose folder holds the console's
    // module too, the host would load the module as one of its plug-ins.
    private static readonly string HostDll = HostBuildOutput();
    private readonly LifetimeDefinition myLifetime = Lifetime.Define();
    private readonly Process myBackend;
    private readonly System.Management.Automation.PowerShell myPowerShell;

    public readonly string Folder = Solution.Create("Demo.Lib", "1.0.0", "2.0.0");
    public readonly RdFrontendBackendModel Frontend;

    public Console()
    {
      var lifetime = myLifetime.Lifetime;
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
      var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
      var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
      var shellModel = new RdShellModel(lifetime, protocol);
      var solutionModel = new SolutionModel(lifetime, protocol);
      RdFrontendBackendModel model = null;
      solutionModel.Solutions.View(lifetime, (_, _, solution) => model = solution.GetRdFrontendBackendModel());
      myBackend = Process.Start("dotnet", new[] { HostDll, "/Port=" + wire.Port, Folder });
      lifetime.OnTermination(() => shellModel.ShutdownRequest.Value = true);

      Eventually(() => model != null, "the backend opened no solution");
      Frontend = model;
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

      myPowerShell = System.Management.Automation.PowerShell.Create();
      myPowerShell.AddScript("param($module, $port) Import-Module $module; " +
                             "[JetBrains.Rider.PMC.PowerShell.PsModuleExecutionContext]::Initialize($port, 'Terminal', $Host, $PSVersionTable.PSVersion.Major)")
        .AddArgument(typeof(PsModuleExecutionContext).Assembly.Location).AddArgument(connection.Port).Invoke();
    }

    public void Dispose()
    {
      myPowerShell.Dispose();
      PsModuleExecutionContext.Terminate();
      myLifetime.Terminate();
      if (!myBackend.WaitForExit(30_000)) myBackend.Kill(true);
      myBackend.Dispose();
    }

    /// <summary>Runs the script in the console: what it writes, in order, and the errors it wrote.</summary>
    public (string[] output, string[] errors) Run(string script)
    {
      myPowerShell.Commands.Clear();
      myPowerShell.Streams.Error.Clear();
      myPowerShell.AddScript(script);
      var output = myPowerShell.Invoke().Select(o => o.ToString()).OrderBy(o => o).ToArray();
      return (output, myPowerShell.Streams.Error.Select(e => e.Exception.Message).ToArray());
    }

    private static string HostBuildOutput()
    {
      var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
      var root = output.Parent!.Parent!.Parent!.Parent!.Parent!.FullName;
      return Path.Combine(root, "stubs", "BackendHost", "bin", output.Parent.Name, output.Name, "BackendHost.dll");
    }

    private static void Eventually(Func<bool> condition, string what) =>
      Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromMinutes(2)), what);
  }

  // Get-Project -All: the plug-in's processor names the solution's projects and its DTE host gives
  // each one's name and file to the console.
  [Fact]
  public void GetProjectWritesTheSolutionsProjects()
  {
    var (output, errors) = myConsole.Run("Get-Project -All | ForEach-Object { $_.Name + '|' + $_.FullName }");

    Assert.Empty(errors);
    Assert.Equal(Solution.ProjectNames.Select(n => n + "|" + Path.Combine(myConsole.Folder, n, n + ".csproj")), output);
  }

  // Update-Package and Uninstall-Package with an id change the project's reference through the SDK,
  // as Get-Package then shows; an id that the project no longer holds gets the backend's error.
  [Fact]
  public void UpdatesAndUninstallsAPackageOfAProject()
  {
    const string packages = "Get-Package -ProjectName Alpha | ForEach-Object { $_.Id + '|' + ($_.Versions -join ',') }";

    Assert.Empty(myConsole.Run("Update-Package Demo.Lib -ProjectName Alpha -Version 2.0.0").errors);
    Assert.Equal(new[] { "Demo.Lib|2.0.0" }, myConsole.Run(packages).output);

    Assert.Empty(myConsole.Run("Uninstall-Package Demo.Lib -ProjectName Alpha").errors);
    Assert.Empty(myConsole.Run(packages).output);

    Assert.Contains("'Demo.Lib'", Assert.Single(myConsole.Run("Uninstall-Package Demo.Lib -ProjectName Alpha").errors));
  }

  // Install-Package with the path of a local package file (its folders separated as the system
  // separates them) installs the package that the file's name names, at its version.
  [Fact]
  public void InstallsAPackageFromALocalPackageFile()
  {
    var file = Path.Combine(myConsole.Folder, "feed", "Demo.Lib.2.0.0.nupkg");

    Assert.Empty(myConsole.Run($"Install-Package '{file}' -ProjectName Beta").errors);
    Assert.Equal(new[] { "Demo.Lib|2.0.0" }, myConsole.Run("Get-Package -ProjectName Beta | ForEach-Object { $_.Id + '|' + ($_.Versions -join ',') }").output);
  }

  // The console asks to be shown: the plug-in hands the request on to the IDE's frontend.
  [Fact]
  public void HandsTheConsolesShowRequestOnToTheFrontend()
  {
    var shown = false;
    var signal = (RdSignal<Unit>)typeof(RdFrontendBackendModel).GetField("_ShowPMC", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(myConsole.Frontend)!;
    using var lifetime = new LifetimeDefinition();
    signal.Advise(lifetime.Lifetime, _ => shown = true);

    PsModuleExecutionContext.BackendModel.ShowPMC();

    Assert.True(SpinWait.SpinUntil(() => shown, TimeSpan.FromMinutes(1)), "the frontend was not asked to show the console");
  }
}
