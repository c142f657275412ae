/*
 * Collects the session's async stack-frame processors into one registry and defines several of
 * those processors. Each processor pairs a Matches test, which asks the classifier whether a raw
 * stack frame is of its kind, with a BuildPlan that builds a ProcessorPlan. A plan starts from a
 * frame with no child and names follow-on processors, reached through context.Registry, whose
 * results are wrapped into this processor's frame. The registry's arrays are empty until
 * Initialize copies the injected processor properties into them, so every property must be set
 * before that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Continuations;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Async.Parser.Entries;

namespace Mono.Debugging.Async.Parser.Processors
{
  /// <summary>
  /// Holds the injected processors and exposes them as four lists: TopLevel, All, the state-machine
  /// wrappers and the task continuations. Each list is an array read through an IEnumerable
  /// property.
  /// </summary>
  [DebuggerSessionComponent]
  public sealed class AsyncFramesProcessorsRegistry<TValue, TStackFrame> : IInitializable where TValue : class
  {
    /// <summary>
    /// Starts as an empty array rather than null, so enumerating before Initialize yields nothing
    /// instead of throwing.
    /// </summary>
    private IAsyncFramesProcessor<TValue, TStackFrame>[] myAll = Array.Empty<IAsyncFramesProcessor<TValue, TStackFrame>>();
    /// <summary>
    /// Same as myAll: empty until Initialize fills it.
    /// </summary>
    private IAsyncFramesProcessor<TValue, TStackFrame>[] myTopLevel = Array.Empty<IAsyncFramesProcessor<TValue, TStackFrame>>();
    /// <summary>
    /// Derived from myAll in Initialize by interface type, so it is never filled by hand.
    /// </summary>
    private IStateMachineWrapperProcessor<TValue, TStackFrame>[] myStateMachineWrapperProcessors = Array.Empty<IStateMachineWrapperProcessor<TValue, TStackFrame>>();
    /// <summary>
    /// Also derived from myAll in Initialize. A processor shows up here only if its class
    /// implements ITaskContinuationProcessor.
    /// </summary>
    private ITaskContinuationProcessor<TValue, TStackFrame>[] myContinuationsProcessors = Array.Empty<ITaskContinuationProcessor<TValue, TStackFrame>>();
    [NotNull]
    internal IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> All => myAll;
    [NotNull]
    internal IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> TopLevel => myTopLevel;
    [NotNull]
    internal IEnumerable<IStateMachineWrapperProcessor<TValue, TStackFrame>> StateMachineWrapperProcessors => myStateMachineWrapperProcessors;
    [NotNull]
    internal IEnumerable<ITaskContinuationProcessor<TValue, TStackFrame>> ContinuationsProcessors => myContinuationsProcessors;
    /// <summary>
    /// Initialize reads this and each property below it. One left unset becomes a null entry in
    /// TopLevel and All; OfType skips nulls, so it would not reach the two filtered lists.
    /// </summary>
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal AsyncKickoffProcessor<TValue, TStackFrame> AsyncKickoffProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal SpinThenBlockingWaitProcessor<TValue, TStackFrame> SpinThenBlockingWaitProcessor { get; set; }
    /// <summary>
    /// The one injected processor that Initialize leaves out of TopLevel; it is reachable only
    /// through All and the filtered lists.
    /// </summary>
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal ManualResetEventSlimWaitFramesProcessor<TValue, TStackFrame> ManualResetEventSlimWaitProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskResultProcessor<TValue, TStackFrame> TaskResultProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskRunProcessor<TValue, TStackFrame> TaskRunProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskExtensionsUnwrapProcessor<TValue, TStackFrame> TaskExtensionsUnwrapProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskWhenAnyProcessor<TValue, TStackFrame> TaskWhenAnyProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskWhenAllProcessor<TValue, TStackFrame> TaskWhenAllProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal UnwrapPromiseProcessor<TValue, TStackFrame> UnwrapPromiseProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskWaitProcessor<TValue, TStackFrame> TaskWaitProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal WaitAsyncProcessor<TValue, TStackFrame> WaitAsyncProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskWaitAnyProcessor<TValue, TStackFrame> TaskWaitAnyProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskWaitAllProcessor<TValue, TStackFrame> TaskWaitAllProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal ExecuteWithThreadLocalProcessor<TValue, TStackFrame> ExecuteWithThreadLocalProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal RunSynchronouslyProcessor<TValue, TStackFrame> RunSynchronouslyProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal InlineIfPossibleOrElseQueueProcessor<TValue, TStackFrame> InlineIfPossibleOrElseQueueProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal AwaitTaskContinuationRunCallbackProcessor<TValue, TStackFrame> AwaitTaskContinuationRunCallbackProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskSchedulerTaskContinuationProcessor<TValue, TStackFrame> TaskSchedulerTaskContinuationProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskCompletionActionProcessor<TValue, TStackFrame> TaskCompletionActionProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal AwaitTaskContinuationProcessor<TValue, TStackFrame> AwaitTaskContinuationProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal ContinueWithProcessor<TValue, TStackFrame> ContinueWithProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal ContinueWithTaskContinuationRunProcessor<TValue, TStackFrame> ContinueWithTaskContinuationRunProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal ContinueWhenAnyProcessor<TValue, TStackFrame> ContinueWhenAnyProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal CommonCwAnyLogicProcessor<TValue, TStackFrame> CommonCwAnyLogicProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal ContinueWhenAllProcessor<TValue, TStackFrame> ContinueWhenAllProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal CommonCwAllLogicProcessor<TValue, TStackFrame> CommonCwAllLogicProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal RunOrScheduleActionWithActionProcessor<TValue, TStackFrame> RunOrScheduleActionWithActionProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal RunOrScheduleActionProcessor<TValue, TStackFrame> RunOrScheduleActionProcessor { get; set; }     
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal RunContinuationsAsyncFramesProcessor<TValue, TStackFrame> RunContinuationsProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal AsyncMethodBuilderCompletionProcessor<TValue, TStackFrame> AsyncMethodBuilderCompletionProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskCompletionSourceCompletionProcessor<TValue, TStackFrame> TaskCompletionSourceCompletionProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskPromiseCompletionProcessor<TValue, TStackFrame> TaskPromiseCompletionProcessor { get; set; }
    /// <summary>
    /// The processor in this document that implements IStateMachineWrapperProcessor, so Initialize
    /// puts it in StateMachineWrapperProcessors.
    /// </summary>
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal AsyncStateMachineBoxMoveNextProcessor<TValue, TStackFrame> AsyncStateMachineBoxMoveNextProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal MoveNextRunnerRunProcessor<TValue, TStackFrame> MoveNextRunnerRunProcessor { get; set; }
    /// <summary>
    /// Named directly as the follow-on processor in the kickoff and state-machine-box plans below.
    /// </summary>
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal MoveNextProcessor<TValue, TStackFrame> MoveNextProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskStartNewProcessor<TValue, TStackFrame> StartNewProcessor { get; set; }
    [Injected]
    // MelbeTra disable once UnusedMember.Global
    internal TaskScheduleAndStartProcessor<TValue, TStackFrame> ScheduleAndStartProcessor { get; set; }
    /// <summary>
    /// Must run after injection and before any list is read, since the lists stay empty until then.
    /// It reassigns all four arrays, so calling it again rebuilds them from the current property
    /// values.
    /// </summary>
    public void Initialize()
    {
      // TopLevel lists the injected processors except ManualResetEventSlimWaitProcessor, in the
      // order written here, which is the order callers enumerate them.
      myTopLevel = new IAsyncFramesProcessor<TValue, TStackFrame>[]
      {
        AsyncKickoffProcessor,
        SpinThenBlockingWaitProcessor,
        TaskResultProcessor,
        TaskRunProcessor,
        TaskExtensionsUnwrapProcessor,
        TaskWhenAnyProcessor,
        TaskWhenAllProcessor,
        UnwrapPromiseProcessor,
        TaskWaitProcessor,
        WaitAsyncProcessor,
        TaskWaitAnyProcessor,
        TaskWaitAllProcessor,
        ExecuteWithThreadLocalProcessor,
        RunSynchronouslyProcessor,
        InlineIfPossibleOrElseQueueProcessor,
        AwaitTaskContinuationProcessor,
        ContinueWithProcessor,
        ContinueWithTaskContinuationRunProcessor,
        ContinueWhenAnyProcessor,
        CommonCwAnyLogicProcessor,
        ContinueWhenAllProcessor,
        CommonCwAllLogicProcessor,
        RunOrScheduleActionWithActionProcessor,
        RunOrScheduleActionProcessor,        
        RunContinuationsProcessor,
        AsyncMethodBuilderCompletionProcessor,
        TaskCompletionSourceCompletionProcessor,
        TaskPromiseCompletionProcessor,
        AsyncStateMachineBoxMoveNextProcessor,
        MoveNextProcessor,
        AwaitTaskContinuationRunCallbackProcessor,
        TaskSchedulerTaskContinuationProcessor,
        TaskCompletionActionProcessor,
        MoveNextRunnerRunProcessor,
        StartNewProcessor,
        ScheduleAndStartProcessor
      };

      // All is TopLevel with ManualResetEventSlimWaitProcessor appended last. It is built only
      // after myTopLevel is assigned, because the spread reads that array.
      myAll =
      [
        ..myTopLevel,
        ManualResetEventSlimWaitProcessor
      ];

      // OfType keeps the order of myAll, so the filtered lists follow the TopLevel order with the
      // appended processor last.
      myStateMachineWrapperProcessors = myAll.OfType<IStateMachineWrapperProcessor<TValue, TStackFrame>>().ToArray();
      myContinuationsProcessors = myAll.OfType<ITaskContinuationProcessor<TValue, TStackFrame>>().ToArray();
    }
  }

  /// <summary>
  /// Handles the frame that starts an async state machine; its frame can hold the MoveNext frame
  /// found below it.
  /// </summary>
  [DebuggerSessionComponent]
  internal sealed class AsyncKickoffProcessor<TValue, TStackFrame>
    : AsyncFramesProcessorBase<StateMachineKickOffFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      // The classifier alone decides the match; the payload plays no part here.
      return classifier.IsAsyncStateMachineKickoff(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      AsyncStackParsingContext<TValue, TStackFrame> context, 
      IStackFrame<TStackFrame> frame,
      ProcessorPayload<TValue, TStackFrame> payload)
    {
      // The base frame carries a null child. The To step names the registry's MoveNextProcessor,
      // and its lambda builds a second kickoff frame for the same raw frame that holds the
      // MoveNext result.
      return ProcessorPlan
        .Create<TValue, TStackFrame>(
          () => new StateMachineKickOffFrame<TValue, TStackFrame>(frame, null))
        .To(context.Registry.MoveNextProcessor, 
          moveNext => new StateMachineKickOffFrame<TValue, TStackFrame>(frame, moveNext))
        .Build();
    }
  }

  /// <summary>
  /// Handles MoveNext on a state-machine box. It finds the boxed state machine and passes it on to
  /// nested frames as a payload.
  /// </summary>
  [DebuggerSessionComponent]
  internal sealed class AsyncStateMachineBoxMoveNextProcessor<TValue, TStackFrame>
    : AsyncFramesProcessorBase<StateMachineWrapperFrame<TValue, TStackFrame>, TValue, TStackFrame>, 
      IStateMachineWrapperProcessor<TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      return classifier.IsAsyncStateMachineBoxMoveNext(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      AsyncStackParsingContext<TValue, TStackFrame> context,
      IStackFrame<TStackFrame> frame, 
      ProcessorPayload<TValue, TStackFrame> payload)
    {
      // A state machine already in the payload wins. Otherwise it is read from the frame's this
      // reference, treated as a box (no-throw) and unwrapped. Any null step in that
      // null-conditional chain, including a null frame, leaves stateMachine null.
      AsyncStateMachineDecorator<TValue>? stateMachine = payload.StateMachine ??
                                      frame?
                                        .TryGetThisReference<TValue, TStackFrame>()?
                                        .AsStateMachineBoxSafeNoThrow(context.Options)?
                                        .GetStateMachine();
      // Built once and handed to both follow-on steps through lambdas, so the same state machine
      // reaches both the nested box frame and MoveNext.
      var childPayload = ProcessorPayload<TValue, TStackFrame>.ForStateMachine(stateMachine);

      // DirectOnly names this same processor, so a nested frame of the same kind is parsed with
      // the shared payload and its result rebased onto the current raw frame. The To step instead
      // wraps a MoveNext result in a new wrapper frame.
      return ProcessorPlan
        .Create<TValue, TStackFrame>(
          () => new StateMachineWrapperFrame<TValue, TStackFrame>(frame, stateMachine, null))
        .DirectOnly(this, () => childPayload, child => child.Rebase(frame))
        .To(context.Registry.MoveNextProcessor, () => childPayload,
          moveNext => new StateMachineWrapperFrame<TValue, TStackFrame>(frame, stateMachine, moveNext))
        .Build();
    }
  }

  /// <summary>
  /// Handles the completion of an async method builder. Its frames are
  /// AsyncMethodBuilderCompletionFrame instances, typed through PromiseCompletionFrame.
  /// </summary>
  [DebuggerSessionComponent]
  internal sealed class AsyncMethodBuilderCompletionProcessor<TValue, TStackFrame>
    : AsyncFramesProcessorBase<PromiseCompletionFrame<TValue, TStackFrame>, TValue, TStackFrame>, 
      IPromiseCompletionProcessor<TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      return classifier.IsAsyncMethodBuilderCompletion(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      AsyncStackParsingContext<TValue, TStackFrame> context,
      IStackFrame<TStackFrame> frame, 
      ProcessorPayload<TValue, TStackFrame> payload)
    {
      // The cast in the DirectOnly lambda holds because that lambda only gets results from this
      // same processor, and this processor builds AsyncMethodBuilderCompletionFrame instances. The
      // To step wraps the TaskPromiseCompletionProcessor result as the child.
      return ProcessorPlan
        .Create<TValue, TStackFrame>(
          () => new AsyncMethodBuilderCompletionFrame<TValue, TStackFrame>(frame, null))
        .DirectOnly(this, 
          completion => ((AsyncMethodBuilderCompletionFrame<TValue, TStackFrame>)completion).Rebase(frame))
        .To(context.Registry.TaskPromiseCompletionProcessor, 
          completion => new AsyncMethodBuilderCompletionFrame<TValue, TStackFrame>(frame, completion))
        .Build();
    }
  }

  /// <summary>
  /// Handles the common logic frame for the any variant; its frame may hold the
  /// TaskCompletionAction result found below it.
  /// </summary>
  [DebuggerSessionComponent]
  internal sealed class CommonCwAnyLogicProcessor<TValue, TStackFrame>
    : AsyncFramesProcessorBase<CommonCwAnyFrame<TValue, TStackFrame>, TValue, TStackFrame> 
    where TValue : class
  {

    public override bool Matches(
      IAsyncFramesClassifier classifier, 
      IStackFrame<TStackFrame> frame)
    {
      return classifier.IsCommonCwAnyLogic(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      AsyncStackParsingContext<TValue, TStackFrame> context,
      IStackFrame<TStackFrame> frame, 
      ProcessorPayload<TValue, TStackFrame> payload)                                                                    
    {
      // Empty(frame) is the frame with no continuation. The To step uses the TaskCompletionAction
      // factory to attach the continuation from the registry's TaskCompletionActionProcessor. The
      // payload is not used.
      return ProcessorPlan
        .Create<TValue, TStackFrame>(
          () => CommonCwAnyFrame<TValue, TStackFrame>.Empty(frame))
        .To(context.Registry.TaskCompletionActionProcessor, 
          continuation => CommonCwAnyFrame<TValue, TStackFrame>.TaskCompletionAction(frame, continuation))
        .Build();
    }
  }

  /// <summary>
  /// The all counterpart of CommonCwAnyLogicProcessor, with the same plan shape but its own
  /// classifier test and frame type.
  /// </summary>
  [DebuggerSessionComponent]
  internal sealed class CommonCwAllLogicProcessor<TValue, TStackFrame>
    : AsyncFramesProcessorBase<CommonCwAllFrame<TValue, TStackFrame>, TValue, TStackFrame> 
    where TValue : class
  {

    public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      return classifier.IsCommonCwAllLogic(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      AsyncStackParsingContext<TValue, TStackFrame> context, 
      IStackFrame<TStackFrame> frame,                                                      
      ProcessorPayload<TValue, TStackFrame> payload)
    {
      // As in the any variant: Empty(frame) is the no-child frame, and a
      // TaskCompletionActionProcessor result becomes the continuation.
      return ProcessorPlan
        .Create<TValue, TStackFrame>(
          () => CommonCwAllFrame<TValue, TStackFrame>.Empty(frame))
        .To(context.Registry.TaskCompletionActionProcessor, 
          continuation =>  CommonCwAllFrame<TValue, TStackFrame>.TaskCompletionAction(frame, continuation))
        .Build();
    }
  }
}
