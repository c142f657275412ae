using System.Linq;
using JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI;
using JetBrains.DotTrace.Sdk;
using JetBrains.DotTrace.Sdk.SnapshotScope;
using Xunit;

public class CallGraphTests
{
  private static ITreeNode Node(ulong fuid, string method, long total, long own, params ITreeNode[] children) =>
    new TreeNode(fuid, fuid, new MethodFqn("App", "Worker", method, "App"), total, own, PayloadUnits.Nanoseconds, children, 0.5, false, false, false, children.Length > 0);

  // The call graph that the AI tools send is built from a call tree: a method is one node however
  // often it is called, calls from one method to another become one edge with their totals
  // summed, and a recursive call does not count its time twice.
  [Fact]
  public void CallTreeBecomesOneNodePerMethodAndOneEdgePerCallPair()
  {
    var tree = Node(1, "Root", 100, 0,
      Node(2, "Main", 100, 10,
        Node(3, "Parse", 30, 30),
        Node(4, "Run", 60, 20,
          Node(3, "Parse", 20, 20),
          Node(4, "Run", 20, 20))));
    var builder = new CallGraphBuilder();
    builder.Append(tree, 0, RunningTimeNodePropertyMapper.Factory, RunningTimeEdgePropertyMapper.Factory);
    var graph = builder.Graph;

    var parse = Assert.Single(graph.Nodes, n => n.Fqn.MethodName == "Parse");
    var run = Assert.Single(graph.Nodes, n => n.Fqn.MethodName == "Run");
    var main = Assert.Single(graph.Nodes, n => n.Fqn.MethodName == "Main");
    Assert.DoesNotContain(graph.Nodes, n => n.Fqn.MethodName == "Root");
    Assert.Equal(50, parse.RunningTotalTime);
    Assert.Equal(50, parse.RunningOwnTime);
    Assert.Equal(60, run.RunningTotalTime);
    Assert.Equal(40, run.RunningOwnTime);
    Assert.Equal(30, graph.TryGetEdgeData(main, parse).TotalRunningTime);
    Assert.Equal(20, graph.TryGetEdgeData(run, parse).TotalRunningTime);
    Assert.Equal(new[] { "Parse", "Run" }, graph.Outgoing(run).Select(n => n.Fqn.MethodName).OrderBy(n => n));
  }

  // Hotspots charge native work to the nearest managed caller and count it once, so the own
  // payloads add up to the tree's total.
  [Fact]
  public void HotspotsCountNativeWorkOnceUnderItsManagedCaller()
  {
    const ulong native = 1UL << 56;
    var tree = Node(1, "Root", 18, 0,
      Node(2, "Main", 18, 10,
        Node(native | 3, "Read", 8, 5,
          Node(native | 4, "Poll", 3, 3))));
    var ownByFqn = tree.AggregateOwnPayloadByFqn();
    Assert.Equal(18, ownByFqn.Values.Sum());
    Assert.Equal(18, ownByFqn[tree.Children[0].Fqn.ToString()]);
  }
}
