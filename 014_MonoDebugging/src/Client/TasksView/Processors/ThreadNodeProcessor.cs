/*
 * Maps thread nodes of the async graph to tasks view thread nodes. IsApplicable accepts
 * ThreadNode<TThread> instances, and CreateNode returns an empty TasksViewThreadNode. ProcessNodes
 * then fills in each created node: thread id, frames with filtered ones removed, status and the
 * nodes it waits for. It needs every graph node, and every node one of them waits for, already
 * paired with its created node in map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Async;
using Mono.Debugging.Async.Graph.Nodes;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.TasksView.Nodes;
using Mono.Debugging.Client.TasksView.Nodes.Execution;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.TasksView.Processors;

/// <inheritdoc/>
public class ThreadNodeProcessor<TThread> : IAsyncGraphNodeMapper
{
  public bool IsApplicable(IAsyncGraphNode asyncGraphNode)
  {
    return asyncGraphNode is ThreadNode<TThread>;
  }

  public TasksViewGraphNode CreateNode(IAsyncGraphNode asyncGraphNode)
  {
    return new TasksViewThreadNode();
  }

  public void ProcessNodes(
    IEnumerable<IAsyncGraphNode> asyncGraphNodes,
    IEnumerable<CallStack> callStacks,
    IValueFetchOptions options,
    IReadOnlyDictionary<ICallStack, IReadOnlyCollection<int>> filteredFrames,
    IReadOnlyDictionary<IAsyncGraphNode, TasksViewGraphNode> map)
  {
    // Cast throws InvalidCastException when it reaches a node that is not an IThreadNode<TThread>,
    // so only nodes accepted by IsApplicable should be passed here.
    var threadNodes = asyncGraphNodes.Cast<IThreadNode<TThread>>();
    foreach (var threadNode in threadNodes)
    {
      // A missing map entry throws KeyNotFoundException, and an entry of another node type throws
      // InvalidOperationException.
      var tasksViewThreadNode = map[threadNode] as TasksViewThreadNode ?? throw new InvalidOperationException();
      ProcessNode(threadNode, tasksViewThreadNode, filteredFrames, map);
    }
  }

  private void ProcessNode(
    [NotNull] IThreadNode<TThread> threadNode,
    [NotNull] TasksViewThreadNode tasksViewThreadNode,
    [NotNull] IReadOnlyDictionary<ICallStack, IReadOnlyCollection<int>> filteredFrames,
    [NotNull] IReadOnlyDictionary<IAsyncGraphNode, TasksViewGraphNode> map)
  {
    tasksViewThreadNode.ThreadId = threadNode.Thread.Id;
    tasksViewThreadNode.ExecutionInfo = GetExecutionInfo(threadNode, filteredFrames);
    tasksViewThreadNode.Status = GetStatus(threadNode);
    tasksViewThreadNode.WaitsFor = GetWaitsFor(threadNode, map);
  }

  [CanBeNull]
  private SyncExecutionInfo GetExecutionInfo(
    [NotNull] IThreadNode<TThread> threadNode,
    [NotNull] IReadOnlyDictionary<ICallStack, IReadOnlyCollection<int>> filteredFrames)
  {
    var info = threadNode.ExecutionInfo;
    if (info == null)
      throw new InvalidOperationException("Thread must always have execution info");

    // Example: if filteredFrames maps a frame's call stack to indexes {0, 2}, the frames at index
    // 0 and 2 of that stack are dropped and the rest keep their order. Frames of stacks absent
    // from the map are all kept.
    var frames = info.GetFrames()
      .Where(x => !FrameIsFiltered(x))
      .ToArray();
    
    return new SyncExecutionInfo(info.ThreadId, frames);

    bool FrameIsFiltered(IStackFrame frame) =>
      filteredFrames.TryGetValue(frame.CallStack, out var indexes)
      && indexes.Contains(frame.Index);
  }

  private static TasksViewNodeStatus GetStatus([NotNull] IAsyncGraphNode graphNode)
  {
    // Every thread node is reported as Blocked, whatever the graph node holds.
    return TasksViewNodeStatus.Blocked;
  }

  [NotNull]
  private static IReadOnlyCollection<TasksViewGraphNode> GetWaitsFor(
    [NotNull] IAsyncGraphNode graphNode,
    [NotNull] IReadOnlyDictionary<IAsyncGraphNode, TasksViewGraphNode> map)
  {
    // A non-null Next in the node's execution info takes precedence, and synchronous waits are
    // then ignored. Either way, each target must have an entry in map or the lookup throws
    // KeyNotFoundException.
    var next = graphNode.ExecutionInfo?.Next;
    if (next != null)
      return new[] { map[next] };
    
    return graphNode.WaitsSynchronously().SelectNotNull(
            node =>
            {
              return map[node];
            })
          .ToArray();
  }
}
