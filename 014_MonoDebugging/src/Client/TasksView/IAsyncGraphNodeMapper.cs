using System.Collections.Generic;
using Mono.Debugging.Async;
using Mono.Debugging.Async.Graph.Nodes;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.TasksView.Nodes;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.TasksView
{
  /// <summary>Turns the async graph's nodes of one kind into the tasks view's nodes.</summary>
  public interface IAsyncGraphNodeMapper
  {
    bool IsApplicable(IAsyncGraphNode asyncGraphNode);

    /// <summary>An empty view node for the graph node; <see cref="ProcessNodes"/> fills it once every node has one.</summary>
    TasksViewGraphNode CreateNode(IAsyncGraphNode asyncGraphNode);

    /// <summary>Fills the view nodes (found in the map) of the applicable graph nodes; frames listed as filtered out are left out.</summary>
    void ProcessNodes(IEnumerable<IAsyncGraphNode> asyncGraphNodes,
                      IEnumerable<CallStack> callStacks,
                      IValueFetchOptions options,
                      IReadOnlyDictionary<ICallStack, IReadOnlyCollection<int>> filteredFrames,
                      IReadOnlyDictionary<IAsyncGraphNode, TasksViewGraphNode> map);
  }
}
