/*
 * Walks the call stack of each thread and records asynchronous relationships into an
 * AsyncGraphBuilder. For each stack, the physical frames go to the AsyncStackParser, which returns
 * a chain of recognized async-infrastructure frames, or null if there is none. A visitor then
 * walks that chain, bound to the thread and the builder. It assigns unfinished tasks to the thread
 * when it finds task bodies or state-machine MoveNext frames. It adds synchronous-wait edges when
 * it finds Task.Wait, WaitAll, RunSynchronously, spin-then-block or ManualResetEventSlim waits.
 * Every Visit overload continues to frame.Next, so the whole chain is walked whatever the current
 * frame yields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.EvaluateData;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using JetBrains.Util;

namespace Mono.Debugging.Async.Graph.Fillers.Frames
{
  public abstract class StackFramesProcessorManager<TValue, TThread, TFrame>
    : IAsyncGraphFiller<TValue, TThread>
    where TValue : class
  {
    [NotNull] private readonly IDebuggerSession debuggerSession;
    [NotNull] private readonly AsyncStackParser<TValue, TFrame> asyncStackParser;

    protected StackFramesProcessorManager(
      [NotNull] IDebuggerSession debuggerSession,
      [NotNull] AsyncStackParser<TValue, TFrame> asyncStackParser)
    {
      this.debuggerSession = debuggerSession;
      this.asyncStackParser = asyncStackParser;
    }

    public void Fill(
      AsyncGraphBuilder<TValue, TThread> asyncGraphBuilder,
      IEnumerable<CallStack> callStacks,
      IEnumerable<TaskDecorator<TValue>> tasks,
      IValueFetchOptions options,
      CancellationToken cancellationToken)
    {
      foreach (var callStack in callStacks)
        this.ProcessThread(callStack, asyncGraphBuilder);
    }

    private void ProcessThread(
      [NotNull] CallStack callStack,
      [NotNull] AsyncGraphBuilder<TValue, TThread> graphBuilder)
    {
      // The frames are materialized once because they are checked for emptiness, read for the
      // thread and handed to the parser.
      var frames = callStack.GetPhysicalFrames<TFrame>().ToArray();

      if (frames.IsEmpty())
        return;

      // All frames of one call stack belong to the same thread, so the first frame is enough to
      // find the owning thread.
      var thread = frames.First().GetThread<TThread>();
      var asyncStackFrame = this.asyncStackParser.Parse(frames);

      // A null result means the parser recognized no async-infrastructure frames on this stack, so
      // nothing is added to the graph.
      if (asyncStackFrame == null)
        return;

      var visitor = new AsyncStackVisitor(this.debuggerSession, thread, graphBuilder);
      asyncStackFrame.Visit(visitor);
    }

    /// <summary>
    /// Holds the thread and the builder that all the Visit overloads share while one parsed chain
    /// is walked.
    /// </summary>
    private class AsyncStackVisitor
      : AsyncInfrastructureFrameVisitor<TValue, TFrame>
    {
      [NotNull] private readonly IDebuggerSession debuggerSession;
      [NotNull] private readonly IThread<TThread> thread;
      [NotNull] private readonly AsyncGraphBuilder<TValue, TThread> graphBuilder;

      public AsyncStackVisitor(
        [NotNull] IDebuggerSession debuggerSession,
        [NotNull] IThread<TThread> thread,
        [NotNull] AsyncGraphBuilder<TValue, TThread> graphBuilder)
      {
        this.debuggerSession = debuggerSession;
        this.thread = thread;
        this.graphBuilder = graphBuilder;
      }

      public override void Visit(ExecuteWithThreadLocalFrame<TValue, TFrame> frame)
      {
        // Frames that only run continuations are passed through without assigning any task.
        if (frame.Target is RunContinuationsTarget<TValue, TFrame>)
        {
          this.Visit(frame.Next);
          return;
        }

        var task = frame.Task;

        if (task is null || task.IsCompleted())
        {
          this.Visit(frame.Next);
          return;
        }

        // The frame's own location is preferred. A resolved TaskActionTarget falls back to its
        // ActionFrame, while an unresolved target has no fallback. Any other target gives null, so
        // the task is skipped.
        var actionFrame =
          frame.Target switch
          {
            TaskActionTarget<TValue, TFrame> target => frame.Frame ?? target.ActionFrame,
            UnresolvedTaskActionTarget<TValue, TFrame> => frame.Frame,
            _ => null,
          };

        if (actionFrame == null)
        {
          this.Visit(frame.Next);
          return;
        }

        this.graphBuilder.AssignTaskToThread(task, this.thread, actionFrame);
        this.Visit(frame.Next);
      }

      public override void Visit(ManualResetEventSlimWaitFrame<TValue, TFrame> frame)
      {
        // The top node is read before the rest of the chain is visited, so task assignments made
        // by later frames do not affect which node is taken as the waiter.
        var node = this.graphBuilder.GetTopNodeForThread(this.thread);

        this.Visit(frame.Next);

        if (node == null)
          return;

        var mres = frame.GetMres(this.debuggerSession.EvaluationOptions);

        if (mres is null)
          return;

        // The wait is linked only to nodes the builder already knows are waiting on this event;
        // with none, no edge is added.
        var waitingNodes = this.graphBuilder.GetWaitingNodes(mres);

        if (waitingNodes.IsEmpty())
          return;

        this.graphBuilder.SynchronousWait(node, waitingNodes);
      }

      public override void Visit(TaskWaitAllFrame<TValue, TFrame> frame)
      {
        // A node is created for the thread if it has none, so the wait edge always has a source.
        var node = this.graphBuilder.AssignThreadIfNoCurrent(this.thread);
        var tasks = frame.GetTasks(this.debuggerSession.EvaluationOptions);
        this.graphBuilder.SynchronousWait(node, tasks);
        this.Visit(frame.Next);
      }

      public override void Visit(TaskWaitFrame<TValue, TFrame> frame)
      {
        var node = this.graphBuilder.AssignThreadIfNoCurrent(this.thread);
        this.Visit(frame.Next);
        var task = frame.GetTask(this.debuggerSession.EvaluationOptions);

        if (task is null || task.IsCompleted())
          return;

        // The wait edge is added only if visiting the remaining frames left no ExecutionInfo.Next
        // on the node.
        if (node.ExecutionInfo?.Next == null)
          this.graphBuilder.SynchronousWait(node, task);
      }

      public override void Visit(SpinThenBlockingWaitFrame<TValue, TFrame> frame)
      {
        var node = this.graphBuilder.AssignThreadIfNoCurrent(this.thread);
        this.Visit(frame.Next);

        var task = frame.GetTask(this.debuggerSession.EvaluationOptions);

        // A found task takes precedence: the event is consulted only when no task is available,
        // even if that task has already completed.
        if (task != null)
        {
          if (!task.IsCompleted())
            this.graphBuilder.SynchronousWait(node, task);

          return;
        }

        var mres = frame.GetMres(this.debuggerSession.EvaluationOptions);

        if (mres == null)
          return;

        var waitingNodes = this.graphBuilder.GetWaitingNodes(mres);

        if (waitingNodes.IsEmpty())
          return;

        this.graphBuilder.SynchronousWait(node, waitingNodes);
      }

      public override void Visit(StateMachineMoveNextFrame<TValue, TFrame> frame)
      {
        // A completing or frameless MoveNext contributes nothing, but the walk still continues.
        if (frame.Frame == null || frame.IsCompleting)
        {
          this.Visit(frame.Next);
          return;
        }

        var stateMachine = frame.StateMachine;

        if (stateMachine is null)
        {
          this.Visit(frame.Next);
          return;
        }

        // An async iterator whose value-or-end promise has already completed is treated as
        // finished and skipped.
        if (stateMachine is AsyncIteratorStateMachineDecorator<TValue> iterator)
        {
          if (iterator.GetPromiseOfValueOrEnd().IsCompleted())
          {
            this.Visit(frame.Next);
            return;
          }
        }

        var builder = stateMachine.GetBuilder();
        var task = builder?.GetTask();

        if (task is null || task.IsCompleted())
        {
          this.Visit(frame.Next);
          return;
        }

        this.graphBuilder.AssignTaskToThread(task, this.thread, frame.Frame);
        this.Visit(frame.Next);
      }

      public override void Visit(RunSynchronouslyFrame<TValue, TFrame> frame)
      {
        var node = this.graphBuilder.AssignThreadIfNoCurrent(this.thread);
        this.Visit(frame.Next);
        var task = frame.GetTask(this.debuggerSession.EvaluationOptions);

        if (task is null || task.IsCompleted())
          return;

        if (node.ExecutionInfo?.Next == null)
          this.graphBuilder.SynchronousWait(node, task);
      }
    }
  }
}
