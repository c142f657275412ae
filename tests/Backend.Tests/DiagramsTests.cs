using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class DiagramsTests
{
  // The project diagram: the IDE runs the action that shows the diagram of a solution folder of two
  // projects, one referencing the other, and gets the diagram of both projects with the reference
  // between them.
  [Fact]
  public void ShowsTheProjectDiagramOfTheSolution()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    foreach (var (name, items) in new[] { ("App", "<ItemGroup><ProjectReference Include=\"../Lib/Lib.csproj\" /></ItemGroup>"), ("Lib", "") })
    {
      Directory.CreateDirectory(Path.Combine(folder, name));
      File.WriteAllText(Path.Combine(folder, name, name + ".csproj"),
        $"<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>{items}</Project>");
    }

    var diagram = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      RdProjectDiagramModel shown = null;
      var model = solution.GetDiagramsModel();
      scheduler.Queue(() => model.ShowProjectDiagram.Advise(Lifetime.Eternal, name => shown = model.DiagramsMap[name]));
      var execute = (IRdCall<RdExecuteActionArgs, bool>)solution.GetRdBackendActionsModel().ExecuteAction;
      Assert.True(execute.Sync(new RdExecuteActionArgs("ShowArchitectureDiagram", new List<RdDataConstant>())));
      Assert.True(SpinWait.SpinUntil(() => shown != null, TimeSpan.FromSeconds(30)), "no diagram came");
      return shown;
    });

    var nodes = diagram.Nodes.Cast<RdDiagramNode>().Select(node => node.Id).ToList();
    Assert.Equal(2, nodes.Distinct().Count());
    var edge = Assert.Single(diagram.Edges);
    Assert.Equal(nodes.ToHashSet(), new[] { ((RdDiagramNode)edge.Source).Id, ((RdDiagramNode)edge.Target).Id }.ToHashSet());
    Assert.Empty(diagram.DiffNodes);
  }

  // The type-dependency diagram: the IDE asks the details of a type on a diagram by its title; the backend's diagram
  // host answers over the diagrams' model from the graphs it built, and a title it built none for is an error, not a
  // silence.
  [Fact]
  public void AnswersTheTypeDiagramsQueriesFromTheGraphsItBuilt()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"), "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup></Project>");

    var fault = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var getNodeInfo = (IRdCall<RdGetNodeInfoRequest, RdTypeInfo>)solution.GetDiagramsV2Model().GetNodeInfo;
      return Assert.ThrowsAny<RdFault>(() => getNodeInfo.Sync(new RdGetNodeInfoRequest("Type Dependencies Diagram for App", "App.Program")));
    });

    Assert.Equal(typeof(KeyNotFoundException).FullName, fault.ReasonTypeFqn);
  }
}
