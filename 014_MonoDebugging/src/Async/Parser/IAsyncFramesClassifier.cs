/*
 * Declares the predicates that an async call-stack parser uses to recognise framework frames. Each
 * predicate takes one non-null stack frame and answers whether it is the particular threading or
 * task method the predicate is named for. Two further checks look at a frame's owner instead, its
 * namespace or its type, and must tolerate null. The contract fixes only that every check is a
 * plain yes or no, so several predicates can be asked of the same frame in any order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Async.Parser
{
using Mono.Debugging.Backend.CallStacks;

    /// <summary>
    /// Every predicate stands alone. The interface states no implication between an outer method
    /// and its Core, Impl or Internal counterpart, so a caller that wants either must ask both.
    /// </summary>
    public interface IAsyncFramesClassifier
    {
        /// <summary>
        /// The frame argument is annotated NotNull on every predicate here, so callers must filter
        /// out missing frames before classifying.
        /// </summary>
        bool IsRunSynchronously([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsInternalRunSynchronously([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// WhenAll, WhenAny and WhenAnyCore are separate checks, so the public entry of WhenAny and
        /// its core answer to different predicates.
        /// </summary>
        bool IsWhenAll([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWhenAny([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWhenAnyCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// Two checks for reading a task's result: the getter frame and the GetResultCore frame.
        /// </summary>
        bool IsTaskResultGetter([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskGetResultCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskInnerInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskExecute([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// Each start-path check from here to the StartNew variants matches one named method. A
        /// frame that is none of them gets false from all of them.
        /// </summary>
        bool IsTaskRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskScheduleAndStart([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskFactoryStartNew([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskInternalStartNew([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsFutureStartNew([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskFactory1StartNew([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskCreateUnwrapPromise([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskExtensionsUnwrap([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// The wait checks that follow cover the blocking-wait frames by name, from Wait down to
        /// the ManualResetEventSlim wait. Each frame is matched on its own.
        /// </summary>
        bool IsWait([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsInternalWait([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsInternalWaitCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsSpinThenBlockingWait([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsManualResetEventSlimWait([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsSetOnInvokeMresInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAsync([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAny([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAnyCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// Each promise Invoke check names the Invoke frame of one promise kind. The UnwrapPromise
        /// group after them splits the constructor, Invoke, InvokeCore and the outer and inner task
        /// steps into five predicates.
        /// </summary>
        bool IsCancellationPromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWhenAllPromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTwoTaskWhenAnyPromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseConstructor([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseInvokeCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseProcessCompletedOuterTask([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsUnwrapPromiseProcessInnerTask([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// WaitAll has three levels of its own, kept apart from the single-task wait checks above.
        /// </summary>
        bool IsWaitAll([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAllCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsWaitAllBlockingCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsExecuteWithThreadLocal([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// From here the checks match, each by its own predicate, the frames that run or queue
        /// continuations.
        /// </summary>
        bool IsFinishContinuations([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsRunContinuations([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationRunCallback([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsInlineIfPossibleOrElseQueue([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsExecutionContextRunInternal([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsExecutionContextRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsExecutionContextRunFromThreadPoolDispatchLoop([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsSynchronizationContextAwaitTaskContinuationRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskSchedulerAwaitTaskContinuationRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationThrowAsyncIfNecessary([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskThrowAsync([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// The box's MoveNext and the MoveNextRunner's Run are separate from IsStateMachineMoveNext
        /// further down.
        /// </summary>
        bool IsAsyncStateMachineBoxMoveNext([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsMoveNextRunnerRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// ContinueWith, ContinueWhenAny and ContinueWhenAll each have an outer check and an Impl
        /// or Core check. The last two also have a common-logic predicate.
        /// </summary>
        bool IsContinueWith([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWithCore([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWhenAny([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWhenAnyImpl([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsCommonCwAnyLogic([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWhenAll([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWhenAllImpl([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsCommonCwAllLogic([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// The completion checks from here name the frames that complete a promise, a
        /// TaskCompletionSource, an async method builder or a pooled ValueTask box.
        /// </summary>
        bool IsTaskPromiseCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsTaskCompletionSourceCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsStateMachineMoveNext([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAsyncStateMachineKickoff([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsCompleteOnInvokePromiseInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsContinueWithTaskContinuationRun([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsITaskCompletionActionInvoke([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAsyncMethodBuilderCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsPoolingAsyncValueTaskCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsPoolingAsyncValueTaskStateMachineBoxCompletion([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// Three checks for RunOrScheduleAction: the variant with an Action, the variant with a
        /// state machine box, and the frame on its scheduled path.
        /// </summary>
        bool IsAwaitTaskContinuationRunOrScheduleActionWithAction([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationRunOrScheduleActionWithStateMachineBox([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsAwaitTaskContinuationRunOrScheduleActionScheduledPathFrame([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        bool IsOutputWaitEtwEventsLambda([JetBrains.Annotations.NotNull] IStackFrameInternal frame);

        /// <summary>
        /// The namespace may be null, for example for a frame whose owner type has no namespace.
        /// Implementations must accept null.
        /// </summary>
        bool IsFrameworkThreadingNamespace([JetBrains.Annotations.CanBeNull] string ownerNamespace);

        /// <summary>
        /// The owner type may be null and must be handled without throwing.
        /// </summary>
        bool IsTaskSchedulerInheritor([JetBrains.Annotations.CanBeNull] IMetadataTypeLite ownerType);
    }
}
