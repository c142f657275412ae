/*
 * Drives the backend from a test acting as the IDE, either through the shared helpers that open a
 * solution or through a BackendHost.dll process started with dotnet that connects to a socket wire
 * opened here. The test side builds its Rd protocol and models on a single-thread scheduler and
 * touches model values only through scheduler.Queue or scheduler.OnIde, so they stay on that
 * thread. Calls to the backend are synchronous with explicit timeouts, and every wait on a state
 * change is a spin bounded in time, after which the assertions check the backend's answers, logs
 * or effects on disk.
 */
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
    // A fresh temporary folder per run, so the report lists only the project written next.
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    // The project's file name and target framework are what the report's "Lib (" and "[net10.0]"
    // checks match.
    File.WriteAllText(Path.Combine(folder, "Lib.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");
    // Sync blocks the test thread until the backend answers; both timeouts are 60 seconds, which
    // covers a backend still loading the solution.
    var report = BackendTests.WithOpenSolution(folder, (solution, _) =>
      ((IRdCall<Unit, string>)solution.GetDiagnosticsModel().GetGeneralInfo).Sync(Unit.Instance, new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60))));
    Assert.Contains("Lib (", report);
    Assert.Contains("[net10.0]", report);
    Assert.Contains("==== Toolset ====", report);
    // Compares with the test process's own runtime version, so it holds only when the backend
    // reports the same version.
    Assert.Contains(".NET Core: " + Environment.Version, report);
    // Only the label is checked, since the memory figures differ from run to run.
    Assert.Contains("WorkingSet/PrivateMem/ManagedMem: ", report);
  }

  // Started with JET_BACKEND_RUNTIME_EVENTS, the backend reads the JIT and GC events of its own
  // runtime and, when it ends, logs the time spent compiling and the collections by generation
  // (the IDE's count of leaked solutions makes full collections).
  [Fact]
  public void LogsTheRuntimeEventsOfItsOwnProcess()
  {
    // Passed to the backend as JETLOGS and read only after the process has exited.
    var logs = Directory.CreateTempSubdirectory("logs").FullName;
    using (var definition = Lifetime.Define())
    {
      // This thread plays the IDE's; the wire, protocol and model below are all bound to it.
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(definition.Lifetime, "Test IDE");
      // The test listens; the backend learns the port from its /Port= argument and connects.
      var wire = new SocketWire.Server(definition.Lifetime, scheduler, null, "Test IDE");
      var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, definition.Lifetime);
      var shellModel = new RdShellModel(definition.Lifetime, protocol);
      // Both event kinds, gc and jit, are turned on, so both log entries checked at the end can
      // appear.
      var start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "BackendHost.dll"), "/Port=" + wire.Port })
        { Environment = { ["JETLOGS"] = logs, ["JET_BACKEND_RUNTIME_EVENTS"] = "gc jit" } };
      using var backend = Process.Start(start)!;
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => shellModel.Initialized.Value), TimeSpan.FromSeconds(60)), "the backend did not initialize");
      // The answer 0 means no leaked solution; the call also has to run before shutdown for the
      // gen2 check below to pass.
      Assert.Equal(0, ((IRdCall<int, int>)shellModel.GetZombieSolutionCount).Sync(0, new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60))));
      // Set on the scheduler's thread; the backend then ends itself, and 60_000 ms bounds the
      // wait.
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      Assert.True(backend.WaitForExit(60_000), "the backend did not shut down");
    }
    // Single throws unless exactly one backend log was written to the folder.
    var log = File.ReadAllText(Directory.GetFiles(logs, "backend.*.log").Single());
    // The figure must start with a digit from 1 to 9, so "35 ms" passes and "0 ms" fails.
    Assert.Matches(@"backend\.jit\.total: [1-9]\d* ms", log);
    // At least one gen2 collection: "count=0" fails, "count=3" passes.
    Assert.Matches(@"backend\.gc\.gen2\.time: count=[1-9]", log);
  }

  // The IDE asks the backend to clean up the compiled copies of its bin folders: under every build
  // version, a copy whose compilation stopped partway goes, a valid copy of another build stays.
  [Fact]
  public void CleansUpTheCompiledCopiesOfOtherBuildsWhenTheIdeAsks()
  {
    var root = Directory.CreateTempSubdirectory("r2r").FullName;
    var binDir = Directory.CreateTempSubdirectory("bin").FullName;
    // The bin folder's version file that a valid copy's marker points at.
    File.WriteAllText(Path.Combine(binDir, "Rider.Backend.Crossgen.Version.txt"), "1");
    // Copy A has only the started marker, so its compilation counts as interrupted.
    var interrupted = Directory.CreateDirectory(Path.Combine(root, "build1", "A")).FullName;
    File.WriteAllText(Path.Combine(interrupted, "CrossgenStartedMarker.txt"), "");
    var valid = Directory.CreateDirectory(Path.Combine(root, "build1", "B")).FullName;
    // Copy B's marker names the bin folder's version file, and its own version file holds the same
    // "1".
    File.WriteAllText(Path.Combine(valid, "CrossgenMarker.txt"), Path.Combine(binDir, "Rider.Backend.Crossgen.Version.txt"));
    File.WriteAllText(Path.Combine(valid, "Rider.Backend.Crossgen.Version.txt"), "1");
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var answered = BackendTests.WithOpenSolution(folder, (solution, _) =>
    {
      var call = (IRdCall<string, Unit>)solution.GetSolutionCrossgenModel().RunCleanup;
      // The call fails until the solution's model is bound, so it is retried; build2 is passed as
      // the current build, making build1 another build's folder.
      return SpinWait.SpinUntil(() => { try { call.Sync(Path.Combine(root, "build2")); return true; } catch (Exception) { return false; } }, TimeSpan.FromSeconds(30));
    });
    Assert.True(answered);
    Assert.False(Directory.Exists(interrupted));
    Assert.True(Directory.Exists(valid));
  }

  // The IDE's window of the statistics event log asks for the backend's events: expanding a project
  // template logs the templates' usage event, which reaches the window as a line of the backend.
  [Fact]
  public void SendsTheLoggedUsageEventsToTheIdesEventLogWindow()
  {
    var templates = ProjectTemplatesTests.WriteTemplate();
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    // Models are created before the backend connects, so they bind as soon as it does.
    var templatesModel = new ProjectTemplatesModel(lifetime, protocol);
    var eventLog = new StatisticsEventLogToolWindowLogMessageModel(lifetime, protocol);
    var lines = new System.Collections.Concurrent.ConcurrentQueue<string>();
    ((RdCall<StatisticsEventLogMessage, Unit>)eventLog.LogStatisticsMessage).Set(message => { lines.Enqueue(message.RecorderId + " " + message.Text); return Unit.Instance; });
    BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    // Until this call the backend sends no event log messages.
    ProjectTemplatesTests.Call(scheduler, (IRdCall<Unit, Unit>)eventLog.Initialize, Unit.Instance);

    var session = new RdProjectTemplateSession(new System.Collections.Generic.List<RdProjectTemplateSource> { new RdProjectTemplateSource(templates) }, true, false);
    scheduler.Queue(() => templatesModel.Session.Value = session);
    // Waits, up to two minutes, for the backend to fill the session's templates.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !scheduler.OnIde(() => session.Templates.HasValue), TimeSpan.FromMinutes(2));
    // Finds the written template by id across all platforms and categories; Single fails on none
    // or on several.
    var template = scheduler.OnIde(() => session.Templates.Value.SelectMany(platform => platform.Categories).Select(category => category.Content)
      .OfType<RdProjectTemplateList>().SelectMany(list => list.Templates).Single(t => t.Id == "Tests.Greeting.CSharp"));
    var output = Path.Combine(Directory.CreateTempSubdirectory("expanded").FullName, "Hi");
    ProjectTemplatesTests.Call(scheduler, session.ExpandProjectTemplate, new RdExpandProjectTemplateCommand(template.Id, template.Sdk, "Hi", output,
      new System.Collections.Generic.List<RdTemplateParameterValue>(), null));
    // Waits until the first line arrives after the expansion.
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => lines.IsEmpty, TimeSpan.FromSeconds(30));

    Assert.Contains(lines, line => line.StartsWith("FUS Backend: ") && line.Contains("[\"rider.project.templates\", v1]: \"expanded\" {\"id\":\"third.party\""));
  }

  // The code model's caches get busy while they index and idle again: the time they were busy, a
  // second or more, reaches the IDE's usage statistics as the solution's cache processing.
  [Fact]
  public void ReportsTheTimeTheCachesWereBusyToTheIdesUsageStatistics()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var activities = new System.Collections.Concurrent.ConcurrentQueue<FusSolutionActivity>();
    // For each solution the IDE model gets, the private activity source is read by reflection and
    // its activities are queued for the solution's lifetime.
    new SolutionModel(lifetime, protocol).Solutions.View(lifetime, (solutionLifetime, _, ideSolution) =>
      ((ISource<FusSolutionActivity>)typeof(FusModel).GetField("_TrackSolutionActivity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
        .GetValue(ideSolution.GetFusModel())).Advise(solutionLifetime, activities.Enqueue));
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    var caches = solution.GetComponent<JetBrains.MelbeTra.Psi.Caches.PsiCachesState>();

    // Busy for 1100 ms, just past the one second that an activity needs to be reported.
    caches.IsIdle.Value = false;
    Thread.Sleep(1100);
    caches.IsIdle.Value = true;
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => !activities.Any(a => a.Id == "R#.Cache.Processing"), TimeSpan.FromSeconds(30));

    var activity = Assert.Single(activities, a => a.Id == "R#.Cache.Processing");
    // With the 1100 ms sleep the span should land near 1100, inside 1000 to 60_000.
    Assert.InRange(activity.FinishTime - activity.StartTime, 1000, 60_000);
  }

  // The IDE measures the backend's typing: stopped, the measurement sends the figures of the typing
  // handlers' watchdog to the IDE's log of the measurement.
  [Fact]
  public void SendsTheTypingMeasurementToTheIdeWhenStopped()
  {
    using var definition = Lifetime.Define();
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(definition.Lifetime, "Test IDE");
    var wire = new SocketWire.Server(definition.Lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, definition.Lifetime);
    var shellModel = new RdShellModel(definition.Lifetime, protocol);
    // Started without JETLOGS, since only the measurement's lines are checked.
    using var backend = Process.Start("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "BackendHost.dll"), "/Port=" + wire.Port })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => shellModel.Initialized.Value), TimeSpan.FromSeconds(60)), "the backend did not initialize");
      var measurement = ((IRdCall<string, BindableMeasurePerformanceResult>)shellModel.MeasurePerformance).Sync("typing", new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60)));
      var lines = new System.Collections.Concurrent.ConcurrentQueue<string>();
      // Subscribed before Stop, so the lines sent when the measurement stops are caught.
      scheduler.Queue(() => measurement.Log.Advise(definition.Lifetime, lines.Enqueue));
      ((IRdCall<Unit, Unit>)measurement.Stop).Sync(Unit.Instance, new RpcTimeouts(TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60)));
      SpinWait.SpinUntil(() => !lines.IsEmpty, TimeSpan.FromSeconds(10));
      // No typing happened during the measurement, so the watchdog counts none.
      Assert.Contains("TypingHandlers: count=0", lines);
    }
    finally
    {
      scheduler.Queue(() => shellModel.ShutdownRequest.Value = true);
      // If shutdown is not done within 60 seconds the process is killed, so no backend outlives
      // the test.
      if (!backend.WaitForExit(60_000)) backend.Kill();
    }
  }
}
