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
using Xunit;

public class ShellDiagnosticsTests
{
  // Asked by the IDE, the running backend reports on its open solution: the projects with their
  // frameworks, the toolset it builds with and its own runtime and memory.
  [Fact]
  public void ReportsTheSolutionsDiagnosticsWhenTheIdeAsks()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    var report = BackendTests.WithOpenSolution(folder, (solution, _) =>
      ((IRdCall<Unit, string>)solution.GetDiagnosticsModel().GetGeneralInfo).Sync(Unit.Instance, new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60))));
    Assert.Contains("Lib (", report);
    Assert.Contains("[net10.0]", report);
    Assert.Contains("==== Toolset ====", report);
    Assert.Contains(".NET Core: " + Environment.Version, report);
    Assert.Contains("WorkingSet/PrivateMem/ManagedMem: ", report);
  }

  // Started with JET_BACKEND_RUNTIME_EVENTS, the backend reads the JIT and GC events of its own
  // runtime and, when it ends, logs the time spent compiling and the collections by generation
  // (the IDE's count of leaked solutions makes full collections).
  [Fact]
  public void LogsTheRuntimeEventsOfItsOwnProcess()
  {
    var logs = Directory.CreateTempSubdirectory("logs").FullName;
    using (var definition = Lifetime.Define())
    {
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(definition.Lifetime, "Test IDE");
      var wire = new SocketWire.Server(definition.Lifetime, scheduler, null, "Test IDE");
      var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, definition.Lifetime);
      var shellModel = new RdShellModel(definition.Lifetime, protocol);
      var start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "BackendHost.dll"), "/Port=" + wire.Port })
        { Environment = { ["JETLOGS"] = logs, ["JET_BACKEND_RUNTIME_EVENTS"] = "gc jit" } };
      using var backend = Process.Start(start)!;
      Assert.True(SpinWait.SpinUntil(() => shellModel.Initialized.Value, TimeSpan.FromSeconds(60)), "the backend did not initialize");
      Assert.Equal(0, ((IRdCall<int, int>)shellModel.GetZombieSolutionCount).Sync(0, new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60))));
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      Assert.True(backend.WaitForExit(60_000), "the backend did not shut down");
    }
    var log = File.ReadAllText(Directory.GetFiles(logs, "backend.*.log").Single());
    Assert.Matches(@"backend\.jit\.total: [1-9]\d* ms", log);
    Assert.Matches(@"backend\.gc\.gen2\.time: count=[1-9]", log);
  }
}
