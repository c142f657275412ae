using System.Collections.Generic;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Async.Graph.Nodes
{
  /// <summary>Where a node runs: its thread, and the frame it starts at.</summary>
  internal sealed class ExecutionInfo : IExecutionInfo
  {
    private readonly IStackFrame myFrame;

    public ExecutionInfo(long threadId, IStackFrame frame)
    {
      ThreadId = threadId;
      myFrame = frame;
    }

    public long ThreadId { get; }

    public IAsyncGraphNode Next { get; set; }

    /// <summary>The frames this execution runs: from its frame up to the frame of the execution it continues into.</summary>
    public IEnumerable<IStackFrame> GetFrames()
    {
      if (myFrame == null)
        yield break;
      var frames = myFrame.CallStack.Frames;
      var end = (Next as AsyncGraphNode)?.Execution?.Frame?.Index ?? -1;
      for (var index = myFrame.Index; index > end && index >= 0; index--)
        yield return frames[index];
    }

    public IStackFrame Frame => myFrame;
  }

  /// <summary>A node of the async graph: a task or a thread, what runs it and what it waits for.</summary>
  public abstract class AsyncGraphNode : IAsyncGraphNode
  {
    private readonly List<IAsyncGraphNode> myWaitsSynchronously = new();
    private readonly List<IAsyncGraphNode> myWaitsAsynchronously = new();

    internal ExecutionInfo Execution { get; set; }

    public IExecutionInfo ExecutionInfo => Execution;

    public IReadOnlyCollection<IAsyncGraphNode> WaitsAsynchronously() => myWaitsAsynchronously;

    public IReadOnlyCollection<IAsyncGraphNode> WaitsSynchronously() => myWaitsSynchronously;

    internal void AddSynchronousWait(IAsyncGraphNode node)
    {
      if (node != this && !myWaitsSynchronously.Contains(node)) myWaitsSynchronously.Add(node);
    }

    internal void AddAsynchronousWait(IAsyncGraphNode node)
    {
      if (node != this && !myWaitsAsynchronously.Contains(node)) myWaitsAsynchronously.Add(node);
    }
  }

  /// <summary>A task of the graph, with the async method's state machine it runs, when it has one.</summary>
  public sealed class TaskNode<T> : AsyncGraphNode, ITaskNode<T> where T : class
  {
    internal TaskNode(TaskDecorator<T> task, AsyncStateMachineDecorator<T> stateMachine)
    {
      Task = task;
      StateMachine = stateMachine;
    }

    public TaskDecorator<T> Task { get; }
    public AsyncStateMachineDecorator<T> StateMachine { get; }
    public override string ToString() => $"Task {Task.GetId()}";
  }

  /// <summary>A thread of the graph that runs no known task.</summary>
  public sealed class ThreadNode<T> : AsyncGraphNode, IThreadNode<T>
  {
    internal ThreadNode(IThread<T> thread) => Thread = thread;

    public IThread<T> Thread { get; }
    public override string ToString() => $"Thread {Thread.Id}";
  }
}
