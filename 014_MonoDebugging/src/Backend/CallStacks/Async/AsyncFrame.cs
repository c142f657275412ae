/*
 * Rebuilds the logical async call chain that sits behind physical frames running a state machine's
 * MoveNext, and serves the values of those async frames. For each such frame, the state machine is
 * read from the frame's `this`. The chain is then walked from builder to task to continuation
 * object, unwrapping boxes, runners, tasks, delegates and continuation wrappers until the next
 * state machine turns up. Each state machine found this way becomes an AsyncStackFrame numbered
 * after the physical frames. AsyncFrameValuesProvider reads `this`, locals and arguments of those
 * frames from the state machine's hoisted fields.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;

namespace Mono.Debugging.Backend.CallStacks.Async
{
  /// <summary>
  /// Reads `this` through the frame's typed physical adapter and views it as a state machine
  /// decorator. Returns null when there is no `this` reference or when any exception is thrown.
  /// </summary>
  public static class AsyncFrameEx
  {
    [CanBeNull]
    public static AsyncStateMachineDecorator<TValue> RetrieveStateMachine<TFrame, TValue>(
      [NotNull] this IStackFrame<TFrame> frame,
      IEvaluationOptions evaluationOptions, ILogger logger)
      where TValue : class
    {
      try
      {
        // The cast throws if the adapter is not typed with TValue; the catch below turns that into
        // a logged null result.
        var thisReference = ((IFramePhysicalAdapter<TValue>)frame.PhysicalAdapter).GetThis();

        return thisReference?.AsStateMachineSafe<TValue>(evaluationOptions);
      }
      catch (Exception e)
      {
        // EvaluatorException and ValueException are treated as expected and stay silent; any other
        // exception is logged before null is returned.
        if (!(e is EvaluatorException || e is ValueException))
        {
          logger.Error(e, "Failed to get AsyncStateMachineHolder");
        }

        return null;
      }
    }
  }

  public abstract class AsyncFramesProviderBase<TFrame, TValue> : IAsyncFramesProvider<TFrame>
    where TValue : class
  {
    /// <summary>
    /// Caps the unwrapping steps of one continuation lookup, so a cyclic or very long wrapper chain
    /// ends after 100 layers.
    /// </summary>
    private const int AsyncChainDepthLimit = 100;

    [Injected]
    public IDebuggerSessionInternal Session { get; protected internal set; }

    [Injected]
    public IStackFrameServicesFacade<TFrame> FrameServices { get; protected internal set; }

    private ILogger Logger { get; }

    protected AsyncFramesProviderBase(ILogger logger)
    {
      Logger = logger;
    }

    [NotNull]
    public IEnumerable<AsyncStackFrame<TFrame>> GetAsyncFrames(
      [NotNull] IReadOnlyList<IStackFrame<TFrame>> physicalFrames, 
      [NotNull] IReadOnlyList<IStackFrame<TFrame>> exceptionFrames,
      CancellationToken cancellationToken)
    {
      // With no physical frames there is nothing to attach async frames to and nothing to number
      // from.
      if (physicalFrames.IsEmpty()) yield break;

      // The counter is shared by all physical frames, so async frames of every chain are
      // numbered consecutively from physicalFrames.Count; with 5 frames, they are 5, 6, ...
      var asyncIndex = 0;
      foreach (var frame in physicalFrames)
      {
        // The method is a lazy iterator, so cancellation is checked before each physical frame and
        // again before each async frame is produced.
        cancellationToken.ThrowIfCancellationRequested();

        foreach (var asyncStateMachine in CalculateStateMachines(frame))
        {
          cancellationToken.ThrowIfCancellationRequested();
          yield return new AsyncStackFrame<TFrame>(frame, physicalFrames.Count + asyncIndex++,
            asyncStateMachine, FrameServices);
        }
      }
    }

    [NotNull]
    private IEnumerable<AsyncStateMachineDecorator<TValue>> CalculateStateMachines(
      [NotNull] IStackFrame<TFrame> frame)
    {
      // Only frames accepted by IsFrameMoveNextMethod can carry a state machine; every other frame
      // contributes no async frames.
      if (!IsFrameMoveNextMethod(frame))
        return Array.Empty<AsyncStateMachineDecorator<TValue>>();

      var asyncStateMachine = frame.RetrieveStateMachine<TFrame, TValue>(Session.EvaluationOptions, Logger);
      return asyncStateMachine != null ? GetChainedStateMachines(asyncStateMachine) : Array.Empty<AsyncStateMachineDecorator<TValue>>();
    }

    /// <summary>
    /// Yields the state machines that await the given one, nearest first; the given state machine
    /// itself is never yielded, because it already appears as the physical frame.
    /// </summary>
    [NotNull]
    private IEnumerable<AsyncStateMachineDecorator<TValue>> GetChainedStateMachines(
      [NotNull] AsyncStateMachineDecorator<TValue> asyncStateMachine)
    {
      // Tracks UniqueId values so that a cycle stops the walk. For a chain A→B→A, B and then A are
      // yielded, and the loop ends when A is reached a second time.
      var visitedStateMachines = new HashSet<long>();

      AsyncStateMachineDecorator<TValue> processingStateMachine = asyncStateMachine;
      while (processingStateMachine != null && !visitedStateMachines.Contains(processingStateMachine.UniqueId))
      {
        visitedStateMachines.Add(processingStateMachine.UniqueId);
        try
        {
          // A null at any step (no builder, no task or no continuation) means nothing awaits this
          // state machine, and the chain ends.
          var continuation = processingStateMachine
            .GetBuilder()
            ?.GetTask()
            ?.GetContinuationObject();

          if (continuation == null)
            yield break;

          // A null here means unwrapping found no state machine; nothing is yielded and the while
          // condition ends the loop.
          processingStateMachine = GetStateMachineFromContinuationChain(continuation, AsyncChainDepthLimit);
        }
        catch (Exception e)
        {
          if (!(e is EvaluatorException || e is ValueException))
          {
            Logger.Error(e, "Failed to get AsyncStateMachineHolder");
          }

          yield break;
        }

        if (processingStateMachine != null)
        {
          yield return processingStateMachine;
        }
      }
    }

    /// <summary>
    /// Peels one wrapper layer per iteration. Boxes and MoveNext runners hold the state machine
    /// directly. Tasks, delegates, await continuations and continuation wrappers are replaced by
    /// their inner object, and any other kind ends with null. Example: delegate→runner returns on
    /// the second iteration.
    /// </summary>
    [CanBeNull]
    private AsyncStateMachineDecorator<TValue> GetStateMachineFromContinuationChain(
      [NotNull] IObjectValueRole<TValue> continuation, int depth)
    {
      for (int i = 1; i <= depth; i++)
      {
        if (continuation == null)
          break;

        switch (continuation)
        {
          case AsyncStateMachineBoxDecorator<TValue> box:
            return box.GetStateMachine();

          case MoveNextRunnerDecorator<TValue> runner:
            return runner.GetStateMachine();

          case TaskDecorator<TValue> task:
            continuation = task.GetContinuationObject();
            break;

          case IDelegateValueRole<TValue> @delegate:
            continuation = @delegate.GetTarget(Session.EvaluationOptions);
            break;

          case AwaitTaskContinuationDecorator<TValue> awaitTask:
            continuation = awaitTask.GetAction();
            break;
          case ContinuationWrapperDecorator<TValue> continuationWrapper:
            continuation = continuationWrapper.GetContinuationAction();
            break;
          default:
            continuation = null;
            break;
        }
      }

      return null;
    }

    protected abstract bool IsFrameMoveNextMethod(IStackFrame<TFrame> frame);
  }

  public abstract class AsyncFrameValuesProvider<TFrame, TValue> : StackFrameValuesProviderBase<TFrame, TValue>
    where TValue : class
  {
    protected AsyncFrameValuesProvider(ILogger logger) : base(logger)
    {
    }

    /// <summary>
    /// Serves only AsyncStackFrame instances; physical frames fall through to other providers.
    /// </summary>
    public override bool IsApplicable(IStackFrame<TFrame> frame)
    {
      return frame is AsyncStackFrame<TFrame>;
    }

    protected override IValueReference<TValue> GetThisReference(IStackFrame<TFrame> frame, IPresentationOptions options)
    {
      var asyncFrame = frame as AsyncStackFrame<TFrame>;
      if (asyncFrame == null)
        return null;

      // "this" is read from the hoisted field of the async frame's own state machine.
      return ((AsyncStateMachineDecorator<TValue>)asyncFrame.AsyncAsyncStateMachine)
        .ValueReference
        .GetHoistedThisReference(options);
    }

    /// <summary>
    /// Locals of an async frame are the variables hoisted into its state machine, not the locals of
    /// any physical frame.
    /// </summary>
    public override IEnumerable<IValueReference<TValue>> GetLocalVariablesReferences(IStackFrame<TFrame> frame,
      IPresentationOptions options)
    {
      var asyncFrame = frame as AsyncStackFrame<TFrame>;
      if (asyncFrame == null)
        return EmptyList<IValueReference<TValue>>.Collection;

      // The cast throws if the frame's state machine is not a decorator over TValue.
      return ((AsyncStateMachineDecorator<TValue>)asyncFrame.AsyncAsyncStateMachine)
        .ValueReference
        .GetHoistedVariables(options);
    }

    public override IEnumerable<IValueReference<TValue>> GetArgumentReferences(IStackFrame<TFrame> frame,
      IValueFetchOptions options)
    {
      var asyncFrame = frame as AsyncStackFrame<TFrame>;
      if (asyncFrame == null)
        return EmptyList<IValueReference<TValue>>.Collection;

      return ((AsyncStateMachineDecorator<TValue>)asyncFrame.AsyncAsyncStateMachine)
        .ValueReference
        .GetHoistedArguments(options);
    }

    /// <summary>
    /// StackFrameValuesProviders tries providers in ascending Priority, so this one is checked
    /// before any applicable provider with a higher number.
    /// </summary>
    public override int Priority => 3;
  }
}
