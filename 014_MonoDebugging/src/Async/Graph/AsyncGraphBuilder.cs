using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Async.Graph.Nodes;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Async.Graph
{
  /// <summary>
  /// Builds the graph of tasks and threads: which task runs on which thread (and which task runs
  /// inside another on it), and what each waits for, synchronously or by an await.
  /// </summary>
  public sealed class AsyncGraphBuilder<TValue, TThread> where TValue : class
  {
    private readonly IValueFetchOptions myOptions;
    private readonly Dictionary<long, TaskNode<TValue>> myTaskNodes = new();
    private readonly Dictionary<long, AsyncGraphNode> myTopNodes = new();
    private readonly List<AsyncGraphNode> myNodes = new();

    /// <summary>Starts with a node for each task; a task whose continuation resumes another task makes that one wait for it asynchronously.</summary>
    public AsyncGraphBuilder([NotNull] IEnumerable<TaskDecorator<TValue>> tasks, [NotNull] IValueFetchOptions options)
    {
      myOptions = options;
      var taskList = tasks.ToList();
      foreach (var task in taskList)
        GetOrCreateTaskNode(task);
      foreach (var task in taskList)
        if (GetAwaitingTask(task) is { } awaiting)
          GetOrCreateTaskNode(awaiting).AddAsynchronousWait(GetOrCreateTaskNode(task));
    }

    /// <summary>All nodes of the graph, tasks first in the order they were found, then threads.</summary>
    [NotNull]
    public IReadOnlyCollection<IAsyncGraphNode> Nodes => myNodes;

    /// <summary>Records that the task runs on the thread from the frame on, inside what the thread ran so far.</summary>
    public void AssignTaskToThread([NotNull] TaskDecorator<TValue> task, [NotNull] IThread<TThread> thread, [NotNull] IStackFrame frame)
    {
      var node = GetOrCreateTaskNode(task);
      Assign(node, thread, frame);
    }

    /// <summary>The node the thread runs innermost so far; null when nothing was assigned to it.</summary>
    [CanBeNull]
    public IAsyncGraphNode GetTopNodeForThread([NotNull] IThread<TThread> thread) =>
      myTopNodes.TryGetValue(thread.Id, out var node) ? node : null;

    /// <summary>The innermost node of the thread, or a node of the thread itself when no task was assigned to it yet.</summary>
    [NotNull]
    public IAsyncGraphNode AssignThreadIfNoCurrent([NotNull] IThread<TThread> thread)
    {
      if (myTopNodes.TryGetValue(thread.Id, out var node))
        return node;

      var threadNode = new ThreadNode<TThread>(thread);
      myNodes.Add(threadNode);
      var frames = thread.CallStack.Frames;
      Assign(threadNode, thread, frames.Count > 0 ? frames[frames.Count - 1] : null);
      return threadNode;
    }

    /// <summary>The tasks whose completion sets the event: they hold it among their continuations.</summary>
    [NotNull]
    public IReadOnlyCollection<IAsyncGraphNode> GetWaitingNodes([NotNull] ManualResetEventSlimDecorator<TValue> mres) =>
      myTaskNodes.Values.Where(node => GetContinuations(node.Task).Any(continuation => continuation.UniqueId == mres.UniqueId)).ToList();

    public void SynchronousWait([NotNull] IAsyncGraphNode node, [NotNull] TaskDecorator<TValue> task) =>
      ((AsyncGraphNode)node).AddSynchronousWait(GetOrCreateTaskNode(task));

    public void SynchronousWait([NotNull] IAsyncGraphNode node, [NotNull] IEnumerable<TaskDecorator<TValue>> tasks)
    {
      foreach (var task in tasks)
        SynchronousWait(node, task);
    }

    public void SynchronousWait([NotNull] IAsyncGraphNode node, [NotNull] IEnumerable<IAsyncGraphNode> waitedNodes)
    {
      foreach (var waited in waitedNodes)
        ((AsyncGraphNode)node).AddSynchronousWait((AsyncGraphNode)waited);
    }

    private void Assign(AsyncGraphNode node, IThread<TThread> thread, IStackFrame frame)
    {
      var execution = new ExecutionInfo(thread.Id, frame);
      if (myTopNodes.TryGetValue(thread.Id, out var outer) && outer != node && outer.Execution != null)
        outer.Execution.Next = node;
      node.Execution = execution;
      myTopNodes[thread.Id] = node;
    }

    private TaskNode<TValue> GetOrCreateTaskNode(TaskDecorator<TValue> task)
    {
      if (myTaskNodes.TryGetValue(task.UniqueId, out var node))
        return node;
      node = new TaskNode<TValue>(task, FindStateMachine(task));
      myTaskNodes[task.UniqueId] = node;
      myNodes.Add(node);
      return node;
    }

    /// <summary>The state machine of the async method the task belongs to: a box of it, or one found through the task's delegate.</summary>
    [CanBeNull]
    private AsyncStateMachineDecorator<TValue> FindStateMachine(TaskDecorator<TValue> task) =>
      TypedObjectValueRole.TryCreate<AsyncStateMachineBoxDecorator<TValue>, TValue>(task.Role, myOptions)?.GetStateMachine();

    /// <summary>The task that an await of this task resumes, when the continuation leads to one.</summary>
    [CanBeNull]
    private TaskDecorator<TValue> GetAwaitingTask(TaskDecorator<TValue> task) =>
      task.GetContinuationObject() switch
      {
        AsyncStateMachineBoxDecorator<TValue> box => TypedObjectValueRole.TryCreate<TaskDecorator<TValue>, TValue>(box.Role, myOptions),
        TaskDecorator<TValue> continuationTask => continuationTask,
        _ => null
      };

    private IEnumerable<IObjectValueRole<TValue>> GetContinuations(TaskDecorator<TValue> task)
    {
      var continuation = task.GetContinuationObject();
      if (continuation == null)
        yield break;
      if (continuation is Backend.Values.ValueRoles.Typed.Decorators.List.ListDecorator<TValue> list)
      {
        foreach (var element in list.GetElementReferences())
          if (Backend.Values.ValueReferences.ValueReferenceEx.AsObjectSafe(element, myOptions) is { } role)
            yield return role;
        yield break;
      }

      yield return continuation;
    }
  }
}
