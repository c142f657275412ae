/*
 * Classifies debugger stack frames as specific TPL, async state-machine and threading framework
 * methods, giving the async call-stack logic a yes/no answer per frame. Most predicates compare
 * the frame's identity (method name and full type name) with literal names using ordinal,
 * case-sensitive equality, through a chain of Is overloads that all end in one check taking two
 * predicates. A few need more than the identity: they read the frame's physical method metadata to
 * walk base types and interfaces, inspect the first parameter type, follow declaring types, or ask
 * the injected method-trait factory for lambda data. The class holds no mutable state; the trait
 * factory is its only field and is set once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Async.Parser;
using Mono.Debugging.Autofac;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Win32.MethodSemantics.Traits;
using Mono.Debugging.Win32.Utils;
using JetBrains.Metadata.Reader.API;
using StringComparison = System.StringComparison;

namespace Mono.Debugging.Win32
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  internal sealed class CorBetterFrameClassifier : IAsyncFramesClassifier
  {
    /// <summary>
    /// Only IsOutputWaitEtwEventsLambda reads this, to get the Lambda trait of a frame's method.
    /// </summary>
    [NotNull] private readonly MethodSemantics.Traits.CorMethodTraitFactory myMethodTraitFactory;

    public CorBetterFrameClassifier([NotNull] MethodSemantics.Traits.CorMethodTraitFactory methodTraitFactory)
    {
      myMethodTraitFactory = methodTraitFactory;
    }

    #region TPL methods

    /// <summary>
    /// Each predicate in this region accepts the named method on either Task or Task`1. For
    /// example, an identity of System.Threading.Tasks.Task`1 with method get_Result satisfies
    /// IsTaskResultGetter, while get_Result on any other type does not.
    /// </summary>
    public bool IsRunSynchronously(IStackFrameInternal frame) => IsTaskMethod(frame, "RunSynchronously");
    
    public bool IsInternalRunSynchronously(IStackFrameInternal frame) => IsTaskMethod(frame, "InternalRunSynchronously");

    public bool IsWhenAll(IStackFrameInternal frame) => IsTaskMethod(frame, "WhenAll");

    public bool IsWhenAny(IStackFrameInternal frame) => IsTaskMethod(frame, "WhenAny");

    public bool IsWhenAnyCore(IStackFrameInternal frame) => IsTaskMethod(frame, "WhenAnyCore");

    public bool IsTaskResultGetter(IStackFrameInternal frame) => IsTaskMethod(frame, "get_Result");

    public bool IsTaskGetResultCore(IStackFrameInternal frame) => IsTaskMethod(frame, "GetResultCore");

    #endregion

    #region TPL task starting methods

    /// <summary>
    /// Unlike its neighbours, this goes through method metadata rather than the frame identity, so
    /// InnerInvoke on a type that passes IsInheritor for Task also counts. A frame with no method
    /// metadata yields false.
    /// </summary>
    public bool IsTaskInnerInvoke(IStackFrameInternal frame) => IsTaskOrInheritorMethod(frame, "InnerInvoke");

    /// <summary>
    /// Matches the internal Task.Execute frames, which are distinct from the Task.Run frames
    /// matched by IsTaskRun.
    /// </summary>
    public bool IsTaskExecute(IStackFrameInternal frame) => IsTaskMethod(frame, "Execute");

    public bool IsTaskRun(IStackFrameInternal frame) => IsTaskMethod(frame, "Run");

    public bool IsTaskScheduleAndStart(IStackFrameInternal frame) => IsTaskMethod(frame, "ScheduleAndStart");

    /// <summary>
    /// Accepts StartNew on both TaskFactory and TaskFactory`1.
    /// </summary>
    public bool IsTaskFactoryStartNew(IStackFrameInternal frame) => IsTaskFactoryMethod(frame, "StartNew");

    public bool IsTaskInternalStartNew(IStackFrameInternal frame) => IsTaskMethod(frame, "InternalStartNew");

    /// <summary>
    /// Checks StartNew on Task or Task`1 themselves, not on a factory type.
    /// </summary>
    public bool IsFutureStartNew(IStackFrameInternal frame) => IsTaskMethod(frame, "StartNew");

    /// <summary>
    /// Runs the same check as IsTaskFactoryStartNew, so both give the same answer for any frame.
    /// </summary>
    public bool IsTaskFactory1StartNew(IStackFrameInternal frame) => IsTaskFactoryMethod(frame, "StartNew");

    public bool IsTaskCreateUnwrapPromise(IStackFrameInternal frame) => IsTaskMethod(frame, "CreateUnwrapPromise");

    public bool IsTaskExtensionsUnwrap(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.TaskExtensions", "Unwrap");

    public bool IsWait(IStackFrameInternal frame) => IsTaskMethod(frame, "Wait");

    public bool IsInternalWait(IStackFrameInternal frame) => IsTaskMethod(frame, "InternalWait");

    public bool IsInternalWaitCore(IStackFrameInternal frame) => IsTaskMethod(frame, "InternalWaitCore");

    public bool IsSpinThenBlockingWait(IStackFrameInternal frame) => IsTaskMethod(frame, "SpinThenBlockingWait");

    public bool IsManualResetEventSlimWait(IStackFrameInternal frame) => Is(frame, "System.Threading.ManualResetEventSlim", "Wait");

    /// <summary>
    /// Nested types are written with '+' between outer and inner names, and the identity's full
    /// type name must match that spelling exactly.
    /// </summary>
    public bool IsSetOnInvokeMresInvoke(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.Task+SetOnInvokeMres", "Invoke");

    public bool IsWaitAsync(IStackFrameInternal frame) => IsTaskMethod(frame, "WaitAsync");

    public bool IsWaitAny(IStackFrameInternal frame) => IsTaskMethod(frame, "WaitAny");

    public bool IsWaitAnyCore(IStackFrameInternal frame) => IsTaskMethod(frame, "WaitAnyCore");

    /// <summary>
    /// The arity suffix is part of the name: only Task+CancellationPromise`1 matches, and a type
    /// without the `1 would not.
    /// </summary>
    public bool IsCancellationPromiseInvoke(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.Task+CancellationPromise`1", "Invoke");

    public bool IsWhenAllPromiseInvoke(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.Task+WhenAllPromise", "Invoke");

    public bool IsTwoTaskWhenAnyPromiseInvoke(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.Task+TwoTaskWhenAnyPromise", "Invoke");

    #endregion

    #region Unwrapping

    /// <summary>
    /// ".ctor" is the metadata name of an instance constructor, so this matches frames running
    /// inside the UnwrapPromise constructor. Only the exact name
    /// System.Threading.Tasks.UnwrapPromise is accepted, with no arity suffix.
    /// </summary>
    public bool IsUnwrapPromiseConstructor(IStackFrameInternal frame) => IsUnwrapPromiseMethod(frame, ".ctor");

    public bool IsUnwrapPromiseInvoke(IStackFrameInternal frame) => IsUnwrapPromiseMethod(frame, "Invoke");

    public bool IsUnwrapPromiseInvokeCore(IStackFrameInternal frame) => IsUnwrapPromiseMethod(frame, "InvokeCore");

    public bool IsUnwrapPromiseProcessCompletedOuterTask(IStackFrameInternal frame) => IsUnwrapPromiseMethod(frame, "ProcessCompletedOuterTask");

    public bool IsUnwrapPromiseProcessInnerTask(IStackFrameInternal frame) => IsUnwrapPromiseMethod(frame, "ProcessInnerTask");

    #endregion

    public bool IsWaitAll(IStackFrameInternal frame) => IsTaskMethod(frame, "WaitAll");

    public bool IsWaitAllCore(IStackFrameInternal frame) => IsTaskMethod(frame, "WaitAllCore");

    public bool IsWaitAllBlockingCore(IStackFrameInternal frame) => IsTaskMethod(frame, "WaitAllBlockingCore");

    #region From MSRs

    public bool IsExecuteWithThreadLocal(IStackFrameInternal frame) => IsTaskMethod(frame, "ExecuteWithThreadLocal");

    public bool IsFinishContinuations(IStackFrameInternal frame) => IsTaskMethod(frame, "FinishContinuations");

    public bool IsRunContinuations(IStackFrameInternal frame) => IsTaskMethod(frame, "RunContinuations");

    public bool IsAwaitTaskContinuationRun(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.AwaitTaskContinuation", "Run");

    public bool IsAwaitTaskContinuationRunCallback(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.AwaitTaskContinuation", "RunCallback");

    public bool IsInlineIfPossibleOrElseQueue(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.TaskContinuation", "InlineIfPossibleOrElseQueue");

    public bool IsExecutionContextRunInternal(IStackFrameInternal frame) => Is(frame, "System.Threading.ExecutionContext", "RunInternal");

    public bool IsExecutionContextRun(IStackFrameInternal frame) => Is(frame, "System.Threading.ExecutionContext", "Run");

    public bool IsExecutionContextRunFromThreadPoolDispatchLoop(IStackFrameInternal frame) => Is(frame, "System.Threading.ExecutionContext", "RunFromThreadPoolDispatchLoop");

    public bool IsSynchronizationContextAwaitTaskContinuationRun(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.SynchronizationContextAwaitTaskContinuation", "Run");

    public bool IsTaskSchedulerAwaitTaskContinuationRun(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.TaskSchedulerAwaitTaskContinuation", "Run");

    public bool IsAwaitTaskContinuationRunOrScheduleAction(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.AwaitTaskContinuation", "RunOrScheduleAction");

    public bool IsAwaitTaskContinuationUnsafeScheduleAction(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.AwaitTaskContinuation", "UnsafeScheduleAction");

    public bool IsAwaitTaskContinuationThrowAsyncIfNecessary(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.AwaitTaskContinuation", "ThrowAsyncIfNecessary");

    public bool IsAwaitTaskContinuationConstructor(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.AwaitTaskContinuation", ".ctor");

    public bool IsTaskNewId(IStackFrameInternal frame) => IsTaskMethod(frame, "NewId");

    public bool IsTaskThrowAsync(IStackFrameInternal frame) => IsTaskMethod(frame, "ThrowAsync");

    public bool IsTplEventSourceLogGetter(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.TplEventSource", "get_Log");

    public bool IsEventSourceIsEnabled(IStackFrameInternal frame) => Is(frame, "System.Diagnostics.Tracing.EventSource", "IsEnabled");

    public bool IsTplEventSourceAwaitTaskContinuationScheduled(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.TplEventSource", "AwaitTaskContinuationScheduled");

    public bool IsThreadPoolUnsafeQueueUserWorkItemInternal(IStackFrameInternal frame) => Is(frame, "System.Threading.ThreadPool", "UnsafeQueueUserWorkItemInternal");

    /// <summary>
    /// Requires the exact nested, generic owner name, so a box type nested in a different builder
    /// does not match.
    /// </summary>
    public bool IsAsyncStateMachineBoxMoveNext(IStackFrameInternal frame) => Is(frame, "System.Runtime.CompilerServices.AsyncTaskMethodBuilder`1+AsyncStateMachineBox`1", "MoveNext");

    public bool IsMoveNextRunnerRun(IStackFrameInternal frame) => Is(frame, "System.Runtime.CompilerServices.AsyncMethodBuilderCore+MoveNextRunner", "Run");

    public bool IsContinueWith(IStackFrameInternal frame) => IsTaskMethod(frame, "ContinueWith");

    public bool IsContinueWithCore(IStackFrameInternal frame) => IsTaskMethod(frame, "ContinueWithCore");

    public bool IsContinueWhenAny(IStackFrameInternal frame) => IsTaskFactoryMethod(frame, "ContinueWhenAny");

    public bool IsContinueWhenAnyImpl(IStackFrameInternal frame) => IsTaskFactoryMethod(frame, "ContinueWhenAnyImpl");

    public bool IsCommonCwAnyLogic(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.TaskFactory", "CommonCWAnyLogic");

    public bool IsContinueWhenAll(IStackFrameInternal frame) => IsTaskFactoryMethod(frame, "ContinueWhenAll");

    public bool IsContinueWhenAllImpl(IStackFrameInternal frame) => IsTaskFactoryMethod(frame, "ContinueWhenAllImpl");

    public bool IsCommonCwAllLogic(IStackFrameInternal frame) => Is(frame, "System.Threading.Tasks.TaskFactory", "CommonCWAllLogic");

    /// <summary>
    /// Completion method names shared by the Task, TaskCompletionSource and async-method-builder
    /// checks. Each entry is matched exactly against the frame's method name.
    /// </summary>
    private static readonly string[] ourCompletionMethodNames =
    {
      "SetResult", "TrySetResult", "SetException", "TrySetException", "SetCanceled", "TrySetCanceled", "SetExistingTaskResult"
    };

    public bool IsTaskPromiseCompletion(IStackFrameInternal frame) => IsTaskMethod(frame, ourCompletionMethodNames);

    public bool IsTaskCompletionSourceCompletion(IStackFrameInternal frame)
    {
      // Both conditions must hold. For example, TaskCompletionSource`1 with TrySetException
      // returns true. Task with TrySetException returns false here but true from
      // IsTaskPromiseCompletion.
      return Is(frame, ourCompletionMethodNames, new[]
      {
        "System.Threading.Tasks.TaskCompletionSource",
        "System.Threading.Tasks.TaskCompletionSource`1"
      });
    }

    public bool IsStateMachineMoveNext(IStackFrameInternal frame)
    {
      // Resolves to null when the frame's method is not a JetMetadataMethodLite, and that value is
      // passed on unchanged to the utility.
      var method = GetMethodMetadata(frame);
      return StateMachineSemanticsUtil.IsAsyncStateMachineOrAsyncIteratorMoveNextMethod(method);
    }

    public bool IsAsyncStateMachineKickoff(IStackFrameInternal frame)
    {
      var method = GetMethodMetadata(frame);

      // Missing metadata is treated as "not a kickoff" before the utility is consulted.
      return method != null && StateMachineSemanticsUtil.IsAsyncStateMachineKickoff(method);
    }

    public bool IsCompleteOnInvokePromiseInvoke(IStackFrameInternal frame)
    {
      // Accepts both the non-generic and the `1 variant of the nested promise type.
      return
        Is(frame, "System.Threading.Tasks.TaskFactory+CompleteOnInvokePromise", "Invoke") ||
        Is(frame, "System.Threading.Tasks.TaskFactory+CompleteOnInvokePromise`1", "Invoke");
    }

    public bool IsContinueWithTaskContinuationRun(IStackFrameInternal frame)
    {
      // Either continuation type's Run counts as the same kind of frame.
      return
        Is(frame, "System.Threading.Tasks.ContinueWithTaskContinuation", "Run") ||
        Is(frame, "System.Threading.Tasks.StandardTaskContinuation", "Run");
    }

    public bool IsITaskCompletionActionInvoke(IStackFrameInternal frame)
    {
      // The metadata route is needed because the owner is tested by interface implementation
      // rather than by a fixed type name.
      var method = GetMethodLite(frame);
      if (method == null) return false;
      if (method.Name == "Invoke")
      {
        // Includes the owner type itself, so the interface is found whether it is implemented
        // directly or through any base type or interface.
        var baseTypesAndInterfaces = method.OwnerType.GetBaseTypesAndInterfacesRecursivelyAndSelf();
        return baseTypesAndInterfaces.Any(x => x.Is("System.Threading.Tasks.ITaskCompletionAction"));
      }

      return false;
    }

    public bool IsAsyncMethodBuilderCompletion(IStackFrameInternal frame)
    {
      // The seven shared completion names are accepted on the five listed builders, and
      // AsyncIteratorMethodBuilder is accepted only for Complete.
      return
        Is(frame, ourCompletionMethodNames, new[]
        {
          "System.Runtime.CompilerServices.AsyncTaskMethodBuilder",
          "System.Runtime.CompilerServices.AsyncTaskMethodBuilder`1",
          "System.Runtime.CompilerServices.AsyncValueTaskMethodBuilder",
          "System.Runtime.CompilerServices.AsyncValueTaskMethodBuilder`1",
          "System.Runtime.CompilerServices.AsyncVoidMethodBuilder",
        }) ||
        Is(frame, "System.Runtime.CompilerServices.AsyncIteratorMethodBuilder", "Complete");
    }

    public bool IsPoolingAsyncValueTaskCompletion(IStackFrameInternal frame)
    {
      var method = GetMethodLite(frame);

      // With no metadata, both names are null; the ordinal Equals and the null-conditional
      // StartsWith then fail, and the method falls through to false.
      var methodName = method?.Name;
      var typeName = method?.OwnerType?.FullName;
      // Only SetResult and SetException count here, a narrower set than ourCompletionMethodNames.
      if (string.Equals(typeName, "System.Runtime.CompilerServices.PoolingAsyncValueTaskMethodBuilder", StringComparison.Ordinal) ||
           string.Equals(typeName, "System.Runtime.CompilerServices.PoolingAsyncValueTaskMethodBuilder`1", StringComparison.Ordinal))
        return methodName == "SetResult" || methodName == "SetException";
      // A prefix test, so any nested StateMachineBox type is accepted whatever follows the prefix.
      // For example, PoolingAsyncValueTaskMethodBuilder`1+StateMachineBox`1 with SetException
      // gives true.
      if ((typeName?.StartsWith("System.Runtime.CompilerServices.PoolingAsyncValueTaskMethodBuilder`1+StateMachineBox", StringComparison.Ordinal)) == true)
        return methodName == "SetResult" || methodName == "SetException";
      return false;
    }

    public bool IsPoolingAsyncValueTaskStateMachineBoxCompletion(IStackFrameInternal frame)
    {
      var method = GetMethodLite(frame);

      var typeName = method?.OwnerType?.FullName;
      // Covers only the StateMachineBox branch of IsPoolingAsyncValueTaskCompletion; builder-level
      // SetResult frames are not accepted here.
      if (typeName?.StartsWith("System.Runtime.CompilerServices.PoolingAsyncValueTaskMethodBuilder`1+StateMachineBox", StringComparison.Ordinal) == true)
      {
        return method?.Name == "SetResult" || method?.Name == "SetException";
      }

      return false;
    }

    public bool IsAwaitTaskContinuationRunOrScheduleActionWithAction(IStackFrameInternal frame)
    {
      // The cheap identity check runs first, so metadata is only read for RunOrScheduleAction
      // frames.
      if (!Is(frame, "System.Threading.Tasks.AwaitTaskContinuation", "RunOrScheduleAction"))
        return false;

      var method = GetMethodLite(frame);
      // The first parameter's type must be exactly System.Action. A method with no parameters
      // gives null, which fails the comparison.
      if (method != null)
        return string.Equals(method.Parameters.FirstOrDefault()?.Type.FullName, "System.Action", StringComparison.Ordinal);
      return false;
    }

    /// <summary>
    /// Any RunOrScheduleAction frame that does not take the Action path lands here, including one
    /// whose method metadata is missing, because that makes the Action check return false.
    /// </summary>
    public bool IsAwaitTaskContinuationRunOrScheduleActionWithStateMachineBox(IStackFrameInternal frame)
      => Is(frame, "System.Threading.Tasks.AwaitTaskContinuation", "RunOrScheduleAction") && !IsAwaitTaskContinuationRunOrScheduleActionWithAction(frame);

    public bool IsAwaitTaskContinuationRunOrScheduleActionScheduledPathFrame(IStackFrameInternal frame)
    {
      // True for any helper reached along the scheduling path of RunOrScheduleAction: constructing
      // the continuation, TPL event-source logging, id allocation or queuing to the thread pool.
      return
        IsAwaitTaskContinuationUnsafeScheduleAction(frame) ||
        IsAwaitTaskContinuationConstructor(frame) ||
        IsTplEventSourceLogGetter(frame) ||
        IsEventSourceIsEnabled(frame) ||
        IsTaskNewId(frame) ||
        IsTplEventSourceAwaitTaskContinuationScheduled(frame) ||
        IsThreadPoolUnsafeQueueUserWorkItemInternal(frame);
    }

    public bool IsOutputWaitEtwEventsLambda(IStackFrameInternal frame)
    {
      var method = GetMethodMetadata(frame);

      // Three conditions in order: metadata must exist, the trait factory must recognise the
      // method as a lambda, and the lambda's OwnerName must be exactly OutputWaitEtwEvents.
      return method != null && myMethodTraitFactory.TryGetTrait<Lambda>(method, out var lambda) && lambda.OwnerName == "OutputWaitEtwEvents";
    }

    #endregion

    /// <summary>
    /// Works on a namespace string rather than a frame. For example, "System.Threading.Channels"
    /// and "System.Runtime.CompilerServices" give true, while "System.Threadingx" and null give
    /// false.
    /// </summary>
    public bool IsFrameworkThreadingNamespace(string ownerNamespace)
    {
      return
        string.Equals(ownerNamespace, "System.Threading", StringComparison.Ordinal) ||
        string.Equals(ownerNamespace, "System.Threading.Tasks", StringComparison.Ordinal) ||
        ownerNamespace?.StartsWith("System.Threading.", StringComparison.Ordinal) == true ||
        ownerNamespace?.StartsWith("System.Threading.Tasks.", StringComparison.Ordinal) == true ||
        ownerNamespace?.StartsWith("System.Runtime.CompilerServices", StringComparison.Ordinal) == true;
    }

    /// <summary>
    /// Checks whether the given owner type passes IsInheritor for TaskScheduler.
    /// </summary>
    public bool IsTaskSchedulerInheritor(IMetadataTypeLite ownerType) => IsInheritor(ownerType, "System.Threading.Tasks.TaskScheduler");

    /// <summary>
    /// Reads the method's DeclaringType and hands it to IsInheritor, so the answer depends on that
    /// type rather than the frame identity's type name.
    /// </summary>
    private static bool IsTaskOrInheritorMethod([NotNull] IStackFrameInternal frame, [NotNull] string methodName)
    {
      var method = GetMethodLite(frame);
      if (method == null) return false;
      return
        IsInheritor(method.DeclaringType, "System.Threading.Tasks.Task") &&
        string.Equals(method.Name, methodName, StringComparison.Ordinal);
    }

    /// <summary>
    /// Task and Task`1 are listed separately because identity names carry the arity suffix.
    /// </summary>
    private static bool IsTaskMethod([NotNull] IStackFrameInternal frame, [NotNull] string methodName) => Is(frame, methodName, new[] {"System.Threading.Tasks.Task", "System.Threading.Tasks.Task`1"});

    private static bool IsTaskMethod([NotNull] IStackFrameInternal frame, [NotNull] IEnumerable<string> methodNames) => Is(frame, methodNames, new[] {"System.Threading.Tasks.Task", "System.Threading.Tasks.Task`1"});

    /// <summary>
    /// Uses the predicate overload so the owner can match either of two factory names.
    /// </summary>
    private static bool IsTaskFactoryMethod([NotNull] IStackFrameInternal frame, [NotNull] string methodName) => Is(frame, methodName, ownerTypeName => string.Equals(ownerTypeName, "System.Threading.Tasks.TaskFactory", StringComparison.Ordinal) || string.Equals(ownerTypeName, "System.Threading.Tasks.TaskFactory`1", StringComparison.Ordinal));

    /// <summary>
    /// The owner must be exactly UnwrapPromise; the method name is supplied by the caller.
    /// </summary>
    private static bool IsUnwrapPromiseMethod([NotNull] IStackFrameInternal frame, [NotNull] string methodName) => Is(frame, "System.Threading.Tasks.UnwrapPromise", methodName);
    
    [CanBeNull]
    private static IMetadataMethodLite GetMethodLite([NotNull] IStackFrameInternal frame) => frame.PhysicalAdapter.Method;
    
    [CanBeNull]
    private static IMetadataMethod GetMethodMetadata([NotNull] IStackFrameInternal frame) => (frame.PhysicalAdapter.Method as JetMetadataMethodLite)?.Method;

    
    /// <summary>
    /// Every Is overload converts its names into predicates and forwards, so all identity checks
    /// end in the final two-predicate overload.
    /// </summary>
    private static bool Is([NotNull] IStackFrameInternal frame, [NotNull] string typeName, [NotNull] string methodName)
    {
      return Is(frame, x => string.Equals(x, methodName, StringComparison.Ordinal), x => string.Equals(x, typeName, StringComparison.Ordinal));
    }

    private static bool Is([NotNull] IStackFrameInternal frame, [NotNull] string methodName, [NotNull] IEnumerable<string> ownerTypeNames)
    {
      // The owner list is searched with Any, so one match among the names is enough.
      return Is(
        frame,
        x => string.Equals(x, methodName, StringComparison.Ordinal),
        x => ownerTypeNames.Any(name => string.Equals(x, name, StringComparison.Ordinal)));
    }

    private static bool Is([NotNull] IStackFrameInternal frame, [NotNull] IEnumerable<string> methodNames, [NotNull] Func<string, bool> ownerTypePredicate)
    {
      return Is(
        frame,
        x => methodNames.Any(name => string.Equals(x, name, StringComparison.Ordinal)),
        ownerTypePredicate);
    }

    private static bool Is([NotNull] IStackFrameInternal frame, [NotNull] IEnumerable<string> methodNames, [NotNull] IEnumerable<string> ownerTypeNames)
    {
      return Is(
        frame,
        x => methodNames.Any(name => string.Equals(x, name, StringComparison.Ordinal)), 
        x => ownerTypeNames.Any(name => string.Equals(x, name, StringComparison.Ordinal)));
    }

    private static bool Is([NotNull] IStackFrameInternal frame, [NotNull] string methodName, [NotNull] Func<string, bool> ownerTypePredicate)
    {
      return Is(frame, x => string.Equals(x, methodName, StringComparison.Ordinal), ownerTypePredicate);
    }

    private static bool Is([NotNull] IStackFrameInternal frame, [NotNull] Func<string, bool> methodPredicate, [NotNull] string ownerType)
    {
      return Is(frame, methodPredicate, x => string.Equals(x, ownerType, StringComparison.Ordinal));
    }

    /// <summary>
    /// The method predicate runs first and &amp;&amp; short-circuits, so the owner predicate is
    /// evaluated only when the method name already matches.
    /// </summary>
    private static bool Is([NotNull] IStackFrameInternal frame, [NotNull] Func<string, bool> methodPredicate, [NotNull] Func<string, bool> ownerTypePredicate)
    {
      // Reads the frame's identity names, not its metadata, so these checks work even where
      // GetMethodLite would return null.
      var identity = frame.Properties.Identity;
      return methodPredicate(identity.MethodName) && ownerTypePredicate(identity.FullTypeName);
    }

    private static bool IsInheritor([CanBeNull] IMetadataTypeLite ownerType, [NotNull] string fullTypeName)
    {
      // Starts at the given type and follows DeclaringType links until null, testing each type. A
      // null ownerType skips the loop and returns false.
      for (var maybeType = ownerType; maybeType != null; maybeType = maybeType.DeclaringType)
      {
        // The first type for which IsInstanceOfType succeeds ends the walk with true.
        if (maybeType.IsInstanceOfType(fullTypeName))
          return true;
      }

      return false;
    }
  }
}
