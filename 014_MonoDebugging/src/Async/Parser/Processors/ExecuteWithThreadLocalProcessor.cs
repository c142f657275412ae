/*
 * Builds the async-stack entry for a frame the classifier marks as ExecuteWithThreadLocal, linking
 * the task it runs to the frame of the code that task executes. The task is read from the frame's
 * this reference. The plan accepts a RunContinuations result and, when the task's delegate yields
 * a method matcher, a frame matched by that delegate. Otherwise it falls back to walking frames at
 * decreasing indices: past an optional execution-context run frame, an optional Execute frame and
 * an InnerInvoke frame. The first frame beyond them becomes the action.
 */
using System;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.FrameMatchers;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Continuations;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors
{
  [DebuggerSessionComponent]
  internal sealed class ExecuteWithThreadLocalProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<ExecuteWithThreadLocalFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      return classifier.IsExecuteWithThreadLocal(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, [NotNull] IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
    {
      // The task stays null when the frame is null or has no this reference; every later step
      // accepts a null task.
      var task = frame?.TryGetThisReference<TValue, TStackFrame>()?.AsTypedObjectSafeNoThrow<TaskDecorator<TValue>, TValue>(context.Options);
      // With no frame there is nothing to tie a delegate processor to, so none is created.
      var taskDelegateProcessor = frame == null ? null : CreateProcessorForTaskDelegate(task, context, frame);
      // The factory builds an entry that holds only this frame and its task.
      var builder = ProcessorPlan.Create(
        () => ExecuteWithThreadLocalFrame<TValue, TStackFrame>.Empty(frame, task))
        .DirectOnly(
          context.Registry.RunContinuationsProcessor,
          continuation => FromRunContinuations(continuation, task, frame));
       
      // The delegate source is added only when the task has a delegate whose method could be
      // turned into a matcher.
      if (taskDelegateProcessor != null)
      {
        // This is an identity mapping, because the delegate processor already returns a complete
        // ExecuteWithThreadLocalFrame.
        builder.DirectOnly(taskDelegateProcessor, taskDelegate => taskDelegate);
      }
      
      // The fallback receives the next async frame and works out the action from the raw stack.
      builder.Fallback(next => DeduceFromNextFrames(context, frame, next, task));

      return builder.Build();
    }

    /// <summary>
    /// Inspects the frame one index below this one and dispatches on its kind; each helper then
    /// moves one index further. Example: with this frame at 5, RunInternal at 4, Execute at 3 and
    /// InnerInvoke at 2, the frame at 1 becomes the action via FromAction. If the frame at 4 is
    /// none of the three kinds, or the stack ends, the entry is unresolved.
    /// </summary>
    [NotNull]
    private ExecuteWithThreadLocalFrame<TValue, TStackFrame> DeduceFromNextFrames([NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [CanBeNull] IStackFrame<TStackFrame> frame,
                                                                                  [NotNull] AsyncInfrastructureFrame<TValue, TStackFrame> nextAsyncFrame,
                                                                                  [CanBeNull] TaskDecorator<TValue> task)
    {
      if (frame == null)
      {
        return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromUnresolvedAction(null, task, nextAsyncFrame);
      }
      
      var nextFrame = context.TryGetFrame(frame.Index - 1);

      if (nextFrame == null)
      {
        return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromUnresolvedAction(frame, task, nextAsyncFrame);
      }
      
      // Either execution-context entry point may sit directly below this frame, and both are
      // handled alike.
      if (context.Classifier.IsExecutionContextRunInternal(nextFrame) || context.Classifier.IsExecutionContextRunFromThreadPoolDispatchLoop(nextFrame))
      {
        return ProcessRunInternalOrRunFromThreadPoolDispatchLoop(context, frame, nextFrame, nextAsyncFrame, task);
      }

      if (context.Classifier.IsTaskExecute(nextFrame))
      {
        return ProcessTaskExecute(context, frame, nextFrame, nextAsyncFrame, task);
      }

      if (context.Classifier.IsTaskInnerInvoke(nextFrame))
      {
        return ProcessInnerInvoke(context, frame, nextFrame, nextAsyncFrame, task);
      }
      
      // A frame is only taken as the action after a recognized infrastructure frame; an unknown
      // frame directly here leaves the entry unresolved.
      return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromUnresolvedAction(frame, task, nextAsyncFrame);
    }

    /// <summary>
    /// Called with the execution-context run frame. Execute and InnerInvoke may still follow it,
    /// but neither is required.
    /// </summary>
    [NotNull]
    private ExecuteWithThreadLocalFrame<TValue, TStackFrame> ProcessRunInternalOrRunFromThreadPoolDispatchLoop(
      [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [CanBeNull] IStackFrame<TStackFrame> executeWithThreadLocalFrame, [NotNull] IStackFrame<TStackFrame> runFrame,
      [NotNull] AsyncInfrastructureFrame<TValue, TStackFrame> nextAsyncFrame,
      [CanBeNull] TaskDecorator<TValue> task)
    {
      var nextFrame = context.TryGetFrame(runFrame.Index - 1);

      if (nextFrame == null)
      {
        return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromUnresolvedAction(executeWithThreadLocalFrame, task, nextAsyncFrame);
      }

      if (context.Classifier.IsTaskExecute(nextFrame))
      {
        return ProcessTaskExecute(context, executeWithThreadLocalFrame, nextFrame, nextAsyncFrame, task);
      }

      if (context.Classifier.IsTaskInnerInvoke(nextFrame))
      {
        return ProcessInnerInvoke(context, executeWithThreadLocalFrame, nextFrame, nextAsyncFrame, task);
      }
      
      // Unlike the first step, an unrecognized frame here is taken as the action itself.
      return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromAction(executeWithThreadLocalFrame, task, nextFrame, nextAsyncFrame, context);
    }
    
    /// <summary>
    /// Called with the Execute frame; only InnerInvoke may still come between it and the action.
    /// </summary>
    [NotNull]
    private ExecuteWithThreadLocalFrame<TValue, TStackFrame> ProcessTaskExecute([NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
                                                                                [CanBeNull] IStackFrame<TStackFrame> executeWithThreadLocalFrame, [NotNull] IStackFrame<TStackFrame> taskExecuteFrame,
                                                                                [NotNull] AsyncInfrastructureFrame<TValue, TStackFrame> nextAsyncFrame,
                                                                                [CanBeNull] TaskDecorator<TValue> task)
    {
      var nextFrame = context.TryGetFrame(taskExecuteFrame.Index - 1);

      if (nextFrame == null)
      {
        return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromUnresolvedAction(executeWithThreadLocalFrame, task, nextAsyncFrame);
      }

      if (context.Classifier.IsTaskInnerInvoke(nextFrame))
      {
        return ProcessInnerInvoke(context, executeWithThreadLocalFrame, nextFrame, nextAsyncFrame, task);
      }
      
      return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromAction(executeWithThreadLocalFrame, task, nextFrame, nextAsyncFrame, context);
    }

    /// <summary>
    /// This is the last step of the walk: the frame after InnerInvoke becomes the action whatever
    /// its kind.
    /// </summary>
    private static ExecuteWithThreadLocalFrame<TValue, TStackFrame> ProcessInnerInvoke([NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [CanBeNull] IStackFrame<TStackFrame> executeWithThreadLocalFrame,
                                                                                       [NotNull] IStackFrame<TStackFrame> innerInvokeFrame, 
                                                                                       [NotNull] AsyncInfrastructureFrame<TValue, TStackFrame> nextAsyncFrame,
                                                                                       [CanBeNull] TaskDecorator<TValue> task)
    {
      var nextFrame = context.TryGetFrame(innerInvokeFrame.Index - 1);

      if (nextFrame == null)
      {
        // we can consider ThreadLocalExecute as unresolved, because InnerInvoke was already recognized
        return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromUnresolvedAction(executeWithThreadLocalFrame, task, nextAsyncFrame);
      }

      return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromAction(executeWithThreadLocalFrame, task, nextFrame, nextAsyncFrame, context);
    }

    /// <summary>
    /// Returns null when there is no task, the task has no delegate, or no matcher can be made from
    /// the delegate value. In each of these cases the plan leaves out the delegate source.
    /// </summary>
    [CanBeNull]
    private static TaskDelegateProcessor CreateProcessorForTaskDelegate([CanBeNull] TaskDecorator<TValue> task, [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context, [NotNull] IStackFrame<TStackFrame> frame)
    {
      var delegateValue = task?.GetAction();

      if (delegateValue == null)
      {
        return null;
      }
      
      var matcher = MethodFrameMatcher<TValue, TStackFrame>.TryCreate(delegateValue, context.Options);

      if (matcher != null)
      {
        return new TaskDelegateProcessor(matcher, frame, task);
      }
      
      return null;
    }
    
    /// <summary>
    /// A processor bound to one task's delegate method. It matches frames of that method and builds
    /// the entry for the original ExecuteWithThreadLocal frame around them.
    /// </summary>
    private class TaskDelegateProcessor : ProcessorFromMatcher<ExecuteWithThreadLocalFrame<TValue, TStackFrame>, TValue, TStackFrame>
    {
      /// <summary>
      /// The ExecuteWithThreadLocal frame the entry belongs to, not the matched delegate frame.
      /// </summary>
      private readonly IStackFrame<TStackFrame> myOriginalFrame;
      /// <summary>
      /// May be null; it is passed unchanged into the entry.
      /// </summary>
      private readonly TaskDecorator<TValue> myTask;

      public TaskDelegateProcessor([NotNull] IFrameMatcher<TStackFrame> matcher, [NotNull] IStackFrame<TStackFrame> originalFrame, [CanBeNull] TaskDecorator<TValue> task) : base(matcher)
      {
        myOriginalFrame = originalFrame;
        myTask = task;
      }

      public override ExecuteWithThreadLocalFrame<TValue, TStackFrame> Process(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
      {
        // Looks up the processor at the matched frame's index; when there is none, the entry gets
        // a null next async frame.
        var next = context.GetNextProcessor(frame.Index);

        // The matched frame becomes the action directly, without the index walk that the fallback
        // uses.
        return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromAction(myOriginalFrame, myTask, frame, next?.Process(context), context);
      }
    }

    /// <summary>
    /// Reorders the arguments to fit the factory; frame and task may both be null.
    /// </summary>
    private static ExecuteWithThreadLocalFrame<TValue, TStackFrame> FromRunContinuations([NotNull] RunContinuationsFrame<TValue, TStackFrame> continuation, [CanBeNull] TaskDecorator<TValue> task, [CanBeNull] IStackFrame<TStackFrame> frame)
    {
      return ExecuteWithThreadLocalFrame<TValue, TStackFrame>.FromRunContinuations(frame, task, continuation);
    }
  }
}
