using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using Xunit;

public class UnitTestRunTests
{
  // The IDE's unit-test windows on a folder with a small xunit project: once the backend has
  // discovered the project's tests, a session of the project lists its class and tests; the IDE
  // runs the session (its run-all action, in the session's context) and gets each test's result.
  [Fact]
  public void ListsTheTestsOfAProjectAndRunsThem()
  {
    var folder = TestProject();
    var (listed, results, state) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var host = solution.GetRdUnitTestHost();
      var sessionId = CreateSession(solution, host, scheduler);
      RdUnitTestSession session = null;
      Dictionary<int, RdUnitTestTreeNode> Nodes() => NodesOf(session, scheduler);
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => host.Sessions.TryGetValue(sessionId, out session)) && Nodes().Count == 4, TimeSpan.FromSeconds(30)),
        "the session's tree did not come");
      var tree = Nodes().Values.ToList();
      var listed = tree.Select(node => (node.Text, Parent: tree.SingleOrDefault(p => p.Id == node.ParentId)?.Text, node.TestsCount)).ToList();

      // The session's tab is the active one, which the action runs in.
      scheduler.Queue(() => host.SessionManager.ActiveSessionId.Value = sessionId);
      var run = new RdExecuteActionArgs("UnitTestSession.RunAll", new List<RdDataConstant> { new RdUnitTestConstant(sessionId) });
      var execute = (IRdCall<RdExecuteActionArgs, bool>)solution.GetRdBackendActionsModel().ExecuteAction;
      Assert.True(SpinWait.SpinUntil(() => execute.Sync(run), TimeSpan.FromSeconds(10)), "the run did not start");
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => session.State.Maybe.ValueOrDefault is { IsFinished: true, IsIdle: true }), TimeSpan.FromMinutes(2)),
        "the run did not finish");
      SpinWait.SpinUntil(() => Nodes().Values.Count(node => node.Status == RdUnitTestStatus.Success) == 1, TimeSpan.FromSeconds(10));
      return (listed, Nodes().Values.ToDictionary(node => node.Text, node => node.Status), scheduler.OnIde(() => session.State.Value));
    });

    Assert.Contains(("Tests", null, 2), listed);
    Assert.Contains(("MathTests", "Tests", 2), listed);
    Assert.Contains(("Adds", "MathTests", 1), listed);
    Assert.Contains(("Fails", "MathTests", 1), listed);
    Assert.Equal(RdUnitTestStatus.Success, results["Adds"]);
    Assert.Equal(RdUnitTestStatus.Failed, results["Fails"]);
    Assert.True(state.HasFailedTests);
    Assert.Equal(2, state.TotalCount);
  }

  // The IDE's debugger debugs the tests of a session (the action that debugs them until one fails):
  // the backend hands it a debugger session of the test process, with how to start it; the test
  // plays the IDE's debugger, starts the process as the session says (not under a debugger: that
  // is the IDE's), reports its pid, output and end. The run's results reach the session's tree.
  [Fact]
  public void DebugsTheTestsOfASessionInTheIdesDebuggerSession()
  {
    var (descriptor, results) = BackendTests.WithOpenSolution(TestProject(), (solution, scheduler) =>
    {
      var host = solution.GetRdUnitTestHost();
      var sessionId = CreateSession(solution, host, scheduler);
      RdUnitTestSession session = null;
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => host.Sessions.TryGetValue(sessionId, out session)), TimeSpan.FromSeconds(30)));
      RdUnitTestDebuggerSessionStartDescriptor started = null;
      scheduler.Queue(() => host.DebugSessions.View(Lifetime.Eternal, (lifetime, _, debugSession) =>
      {
        started = debugSession.SessionStartDescriptor;
        var start = new ProcessStartInfo(started.ExePath, started.ProgramParameters)
          { WorkingDirectory = started.WorkingDirectory, RedirectStandardOutput = true };
        foreach (var variable in started.EnvironmentVariables) start.Environment[variable.Key] = variable.Value;
        var process = Process.Start(start)!;
        debugSession.Pid.Fire(process.Id);
        Task.Run(() =>
        {
          string line;
          while ((line = process.StandardOutput.ReadLine()) != null) scheduler.Queue(() => debugSession.Stdout.Fire(line + "\n"));
          process.WaitForExit();
          scheduler.Queue(() => { debugSession.Stdout.Fire(null); debugSession.Terminated.Fire(Unit.Instance); });
        });
      }));
      scheduler.Queue(() => host.SessionManager.ActiveSessionId.Value = sessionId);
      var debug = new RdExecuteActionArgs("RiderUnitTest.DebugFromContextUntilFail", new List<RdDataConstant> { new RdUnitTestConstant(sessionId) });
      var execute = (IRdCall<RdExecuteActionArgs, bool>)solution.GetRdBackendActionsModel().ExecuteAction;
      Assert.True(SpinWait.SpinUntil(() => execute.Sync(debug), TimeSpan.FromSeconds(10)), "the debugging did not start");
      Assert.True(SpinWait.SpinUntil(() => NodesOf(session, scheduler).Values.Any(node => node.Text == "Fails" && node.Status == RdUnitTestStatus.Failed),
        TimeSpan.FromMinutes(2)), "the run did not finish");
      return (started, NodesOf(session, scheduler).Values.ToDictionary(node => node.Text, node => node.Status));
    });
    Assert.Equal("Debug session for Tests (net10.0)", descriptor.Name);
    Assert.True(descriptor.DotNetCoreDebug);
    Assert.Equal(RdUnitTestStatus.Success, results["Adds"]);
    Assert.Equal(RdUnitTestStatus.Failed, results["Fails"]);
  }

  // The IDE's covering-tests popup covers its tests (its cover-all action, with the popup's tests of
  // a session in the action's context): the backend runs them with the "Cover" host under the
  // coverage engine's stand-in, and the run's snapshot becomes the solution's coverage, which the
  // IDE's coverage browser is asked to show, as a workspace with its snapshot. The coverage
  // indicator's summary gives the statements of the covered project (none covered: the stand-in
  // measures no coverage).
  [Fact]
  public void CoversTheTestsOfTheCoveringTestsPopup()
  {
    var folder = TestProject();
    var (activated, shown, results, summary) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var host = solution.GetRdUnitTestHost();
      var browser = solution.GetDotCoverModel().SolutionCoverageBrowser;
      var workspaces = solution.GetDotCoverModel().Workspaces;
      var indicator = solution.GetDotCoverModel().CoverageIndicatorHost;
      var activated = false;
      scheduler.Queue(() => browser.ActivationRequested.Advise(Lifetime.Eternal, _ => activated = true));
      scheduler.Queue(() => indicator.Visible.Value = true);
      var sessionId = CreateSession(solution, host, scheduler);
      RdUnitTestSession session = null;
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => host.Sessions.TryGetValue(sessionId, out session)) && NodesOf(session, scheduler).Count == 4, TimeSpan.FromSeconds(30)),
        "the session's tree did not come");
      var tests = NodesOf(session, scheduler).Values.Where(node => node.TestsCount == 1 && node.Text != "MathTests")
        .Select(node => new RdDotCoverCoveringTestId(sessionId, node.ElementId)).ToList();

      var cover = new RdExecuteActionArgs("CoveringTestsPopup.CoverAll",
        new List<RdDataConstant> { new RdDotCoverCoveringTestsPopupDataConstant(tests, new List<RdDotCoverCoveringTestId>()) });
      var execute = (IRdCall<RdExecuteActionArgs, bool>)solution.GetRdBackendActionsModel().ExecuteAction;
      Assert.True(SpinWait.SpinUntil(() => execute.Sync(cover), TimeSpan.FromSeconds(10)), "the coverage did not start");
      bool Shown() => scheduler.OnIde(() => browser.WorkspaceId.Maybe.ValueOrDefault is { } id && workspaces.TryGetValue(id, out var workspace)
        && workspace.Snapshot.Maybe.ValueOrDefault != null);
      Assert.True(SpinWait.SpinUntil(Shown, TimeSpan.FromMinutes(2)), "the coverage browser did not show the run's coverage");
      SpinWait.SpinUntil(() => NodesOf(session, scheduler).Values.Count(node => node.Status == RdUnitTestStatus.Failed) == 1, TimeSpan.FromSeconds(30));
      // The labels of the summary's columns (coverage, continuous testing) as the IDE has them.
      List<string> Summary() => scheduler.OnIde(() => ((BeGrid)indicator.SummaryViewModel.Value).Items
        .SelectMany(column => ((BeGrid)column).Items.Select(label => ((BeText)label).Text.Maybe.ValueOrDefault)).ToList());
      SpinWait.SpinUntil(() => Summary()[0]?.StartsWith("Code Coverage") == true, TimeSpan.FromSeconds(30));
      return (activated, Shown(), NodesOf(session, scheduler).Values.ToDictionary(node => node.Text, node => node.Status), Summary());
    });
    Assert.True(activated);
    Assert.True(shown);
    Assert.Equal(RdUnitTestStatus.Success, results["Adds"]);
    Assert.Equal(RdUnitTestStatus.Failed, results["Fails"]);
    Assert.Equal(new[] { "Code Coverage: 0%", "Covered Statements: 0", $"Total Statements: {StatementsOf(folder)}", "Continuous Testing Off", "", "", "", "", "" }, summary);
  }

  // The statements of the project's build: the visible sequence points of its symbols.
  private static int StatementsOf(string folder)
  {
    using var provider = MetadataReaderProvider.FromPortablePdbStream(File.OpenRead(Path.Combine(folder, "Tests", "bin", "Debug", "net10.0", "Tests.pdb")));
    var reader = provider.GetMetadataReader();
    return reader.MethodDebugInformation.Sum(method => reader.GetMethodDebugInformation(method).GetSequencePoints().Count(point => !point.IsHidden));
  }

  // The session's tree as the protocol's thread holds it (it changes the tree while the test reads).
  private static Dictionary<int, RdUnitTestTreeNode> NodesOf(RdUnitTestSession session, IScheduler scheduler) =>
    scheduler.OnIde(() => session.TreeDescriptor.Nodes.ToDictionary(n => n.Key, n => n.Value));

  // A run of a session of a project that holds no tests ends at once, as a run with nothing to run.
  [Fact]
  public void RunsAnEmptySessionToItsEnd()
  {
    var state = BackendTests.WithOpenSolution(TestProject("namespace Calc { public class Math { } }"), (solution, scheduler) =>
    {
      var host = solution.GetRdUnitTestHost();
      var sessionId = CreateSession(solution, host, scheduler);
      RdUnitTestSession session = null;
      Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => host.Sessions.TryGetValue(sessionId, out session)), TimeSpan.FromSeconds(30)));
      scheduler.Queue(() => host.SessionManager.ActiveSessionId.Value = sessionId);
      var run = new RdExecuteActionArgs("UnitTestSession.RunAll", new List<RdDataConstant> { new RdUnitTestConstant(sessionId) });
      var execute = (IRdCall<RdExecuteActionArgs, bool>)solution.GetRdBackendActionsModel().ExecuteAction;
      Assert.True(SpinWait.SpinUntil(() => execute.Sync(run), TimeSpan.FromSeconds(10)), "the run did not start");
      SpinWait.SpinUntil(() => scheduler.OnIde(() => session.State.Maybe.ValueOrDefault is { IsFinished: true, IsIdle: true }), TimeSpan.FromSeconds(30));
      return scheduler.OnIde(() => session.State.Value);
    });
    Assert.True(state.IsFinished);
    Assert.Equal(0, state.TotalCount);
  }

  // A folder with a small xunit project of a test that passes and one that fails (or of the code given).
  private static string TestProject(string code = "namespace Calc { public class MathTests { [Xunit.Fact] public void Adds() => Xunit.Assert.Equal(2, 1 + 1); " +
    "[Xunit.Fact] public void Fails() => Xunit.Assert.Equal(3, 1 + 1); } }")
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "nuget.config"),
      "<configuration><packageSources><clear /><add key=\"local\" value=\"/opt/nuget/packages\" /></packageSources></configuration>");
    Directory.CreateDirectory(Path.Combine(folder, "Tests"));
    File.WriteAllText(Path.Combine(folder, "Tests", "Tests.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup><ItemGroup>" +
      "<PackageReference Include=\"Microsoft.NET.Test.Sdk\" Version=\"18.0.1\" /><PackageReference Include=\"xunit\" Version=\"2.9.3\" />" +
      "<PackageReference Include=\"xunit.runner.visualstudio\" Version=\"3.1.5\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "Tests", "MathTests.cs"), code);
    return folder;
  }

  // Once the backend has discovered the tests, a session of the project's tests.
  private static Guid CreateSession(Solution solution, RdUnitTestHost host, IScheduler scheduler)
  {
    var view = solution.GetProjectModelView().Items;
    SpinWait.SpinUntil(() => scheduler.OnIde(() => view.Count == 2), TimeSpan.FromSeconds(30));
    ((IRdCall<Unit, Unit>)host.WaitForDiscovering).Sync(Unit.Instance, new RpcTimeouts(TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(2)));
    var project = scheduler.OnIde(() => view.Single(item => item.Value.Name == "Tests").Key);
    return ((IRdCall<RdUnitTestCriterion, Guid>)host.CreateSession).Sync(new RdProjectFolderCriterion(project));
  }
}
