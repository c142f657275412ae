using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Async;
using Mono.Debugging.Async.Graph.Nodes;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.TasksView.Nodes;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Filtering;

namespace Mono.Debugging.Client.TasksView
{
  /// <summary>
  /// Turns the async graph's nodes into the tasks view's: each node goes to the first mapper that takes it, which
  /// makes its view node; once every node has one, each mapper fills its own (their waits refer to the others),
  /// leaving out the frames the filterer hides.
  /// </summary>
  [DebuggerSessionComponent]
  public class TasksViewGraphBuilder
  {
    private readonly IReadOnlyList<IAsyncGraphNodeMapper> myMappers;
    private readonly IFramesFilterer myFramesFilterer;

    public TasksViewGraphBuilder([NotNull] IEnumerable<IAsyncGraphNodeMapper> mappers, [NotNull] IFramesFilterer framesFilterer)
    {
      myMappers = mappers.ToList();
      myFramesFilterer = framesFilterer;
    }

    [NotNull]
    public IReadOnlyCollection<TasksViewGraphNode> Build([NotNull] IReadOnlyCollection<IAsyncGraphNode> graph, [NotNull] IReadOnlyCollection<CallStack> callStacks,
      [NotNull] IValueFetchOptions options)
    {
      var filteredFrames = callStacks.ToDictionary(x => x.Stack, x => myFramesFilterer.GetFramesToFilterOut(x.Stack));
      var byMapper = graph.GroupBy(node => myMappers.FirstOrDefault(mapper => mapper.IsApplicable(node))).Where(x => x.Key != null).ToList();
      var map = new Dictionary<IAsyncGraphNode, TasksViewGraphNode>();
      foreach (var nodes in byMapper)
      foreach (var node in nodes)
        map[node] = nodes.Key.CreateNode(node);
      foreach (var nodes in byMapper)
        nodes.Key.ProcessNodes(nodes, callStacks, options, filteredFrames, map);
      return map.Values.ToList();
    }
  }
}
