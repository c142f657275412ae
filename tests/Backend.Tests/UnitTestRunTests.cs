using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Core;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class UnitTestRunTests
{
  // The IDE's unit-test windows on a folder with a small xunit project: once the backend has
  // discovered the project's tests, a session of the project lists its class and tests; the IDE
  // runs the session (its run-all action, in the session's context) and gets each test's result.
  [Fact]
  public void ListsTheTestsOfAProjectAndRunsThem()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "nuget.config"),
      "<configuration><packageSources><clear /><add key=\"local\" value=\"/opt/nuget/packages\" /></packageSources></configuration>");
    Directory.CreateDirectory(Path.Combine(folder, "Tests"));
    File.WriteAllText(Path.Combine(folder, "Tests", "Tests.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup><ItemGroup>" +
      "<PackageReference Include=\"Microsoft.NET.Test.Sdk\" Version=\"18.0.1\" /><PackageReference Include=\"xunit\" Version=\"2.9.3\" />" +
      "<PackageReference Include=\"xunit.runner.visualstudio\" Version=\"3.1.5\" /></ItemGroup></Project>");
    File.WriteAllText(Path.Combine(folder, "Tests", "MathTests.cs"),
      "namespace Calc { public class MathTests { [Xunit.Fact] public void Adds() => Xunit.Assert.Equal(2, 1 + 1); " +
      "[Xunit.Fact] public void Fails() => Xunit.Assert.Equal(3, 1 + 1); } }");

    var (listed, results, state) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var view = solution.GetProjectModelView().Items;
      SpinWait.SpinUntil(() => view.Count == 2, TimeSpan.FromSeconds(30));
      var host = solution.GetRdUnitTestHost();
      ((IRdCall<Unit, Unit>)host.WaitForDiscovering).Sync(Unit.Instance, new RpcTimeouts(TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(2)));

      var project = view.Single(item => item.Value.Name == "Tests").Key;
      var sessionId = ((IRdCall<RdUnitTestCriterion, Guid>)host.CreateSession).Sync(new RdProjectFolderCriterion(project));
      RdUnitTestSession session = null;
      Dictionary<int, RdUnitTestTreeNode> Nodes() => session.TreeDescriptor.Nodes.ToDictionary(n => n.Key, n => n.Value);
      Assert.True(SpinWait.SpinUntil(() => host.Sessions.TryGetValue(sessionId, out session) && Nodes().Count == 4, TimeSpan.FromSeconds(30)),
        "the session's tree did not come");
      var tree = Nodes().Values.ToList();
      var listed = tree.Select(node => (node.Text, Parent: tree.SingleOrDefault(p => p.Id == node.ParentId)?.Text, node.TestsCount)).ToList();

      // The session's tab is the active one, which the action runs in.
      scheduler.Queue(() => host.SessionManager.ActiveSessionId.Value = sessionId);
      var run = new RdExecuteActionArgs("UnitTestSession.RunAll", new List<RdDataConstant> { new RdUnitTestConstant(sessionId) });
      var execute = (IRdCall<RdExecuteActionArgs, bool>)solution.GetRdBackendActionsModel().ExecuteAction;
      Assert.True(SpinWait.SpinUntil(() => execute.Sync(run), TimeSpan.FromSeconds(10)), "the run did not start");
      Assert.True(SpinWait.SpinUntil(() => session.State.Maybe.ValueOrDefault is { IsFinished: true, IsIdle: true }, TimeSpan.FromMinutes(2)),
        "the run did not finish");
      SpinWait.SpinUntil(() => Nodes().Values.Count(node => node.Status == RdUnitTestStatus.Success) == 1, TimeSpan.FromSeconds(10));
      return (listed, Nodes().Values.ToDictionary(node => node.Text, node => node.Status), session.State.Value);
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
}
