/*
 * Fills in tasks-view nodes for task graph nodes: for each task it works out where the task is
 * running, its status, which nodes it waits for, and its id and parent id. ProcessNodes builds two
 * lookup tables once per batch: task ids from the task id manager, and async stack frames keyed by
 * state machine id from all call stacks. It then visits each node, which must already have a
 * TasksViewTaskNode in the map. Execution info comes from the first source that yields a result:
 * synchronous frames, an async frame for the state machine, state machine metadata, the task's
 * delegate, and finally a label from the task's runtime type. Status comes from the node's
 * synchronous and asynchronous waits and the state of its executing thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Metadata.Debug;
using JetBrains.Util;
using Mono.Debugging.Async;
using Mono.Debugging.Async.Graph.Nodes;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Client.TasksView.Nodes;
using Mono.Debugging.Client.TasksView.Nodes.Execution;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.DelegateSubscribers;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API.Formatting;
using Debugger.Common;
using Mono.Debugging.Filtering;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client.TasksView.Processors
{
  /// <summary>
  /// IsApplicable selects TaskNode&lt;TValue&gt; graph nodes, CreateNode makes a blank
  /// TasksViewTaskNode for each one, and ProcessNodes later fills those blank nodes through the
  /// shared map.
  /// </summary>
  public class TaskNodeProcessor<TValue, TModule, TThread, TFrame> : IAsyncGraphNodeMapper
    where TValue : class
  {
    /// <summary>
    /// Passed to delegate symbol lookup when building execution info for a task's action.
    /// </summary>
    private IDebuggerSession myDebuggerSession;
    private IThreadsManager<TThread> myThreadsManager;
    private TaskIdManager<TValue> myTaskIdManager;
    private IAsyncMethodInfoProvider<TValue, TModule, TFrame> myAsyncMethodInfoProvider;

    public TaskNodeProcessor([NotNull] IDebuggerSession debuggerSession,
                             [NotNull] IFramesFilterer framesFilterer,
                             [NotNull] IThreadsManager<TThread> threadsManager,
                             [NotNull] TaskIdManager<TValue> taskIdManager,
                             [NotNull] IAsyncMethodInfoProvider<TValue, TModule, TFrame> asyncMethodInfoProvider)
    {
      myDebuggerSession = debuggerSession;
      myThreadsManager = threadsManager;
      myTaskIdManager = taskIdManager;
      myAsyncMethodInfoProvider = asyncMethodInfoProvider;
    }

    public bool IsApplicable(IAsyncGraphNode asyncGraphNode)
    {
      return asyncGraphNode is TaskNode<TValue>;
    }

    public TasksViewGraphNode CreateNode(IAsyncGraphNode asyncGraphNode)
    {
      // Returns an empty node; every property is set later by ProcessNode, which finds this
      // instance by its graph node in the map.
      return new TasksViewTaskNode();
    }

    public void ProcessNodes(IEnumerable<IAsyncGraphNode> asyncGraphNodes,
                             IEnumerable<CallStack> callStacks,
                             IValueFetchOptions options,
                             IReadOnlyDictionary<ICallStack, IReadOnlyCollection<int>> filteredFrames,
                             IReadOnlyDictionary<IAsyncGraphNode, TasksViewGraphNode> map)
    {
      // Cast throws InvalidCastException if any node is not an ITaskNode<TValue>. ToArray makes
      // sure the input is enumerated only once, although it is read twice: for the id map and for
      // the loop.
      var nodes = asyncGraphNodes.Cast<ITaskNode<TValue>>().ToArray();
      // Ids are fetched in one batch for all tasks, so a parent id can only be resolved when the
      // parent is in this same batch.
      var taskIdsMap = GetTaskIdsMap(nodes, options);
      var stateMachineToStackFrameMap = GetStateMachineToStackFrameMap(callStacks);

      foreach (var taskNode in nodes)
      {
        // The map must hold an entry for every node. A missing key throws KeyNotFoundException,
        // and an entry of another type throws InvalidOperationException.
        var tasksViewTaskNode = map[taskNode] as TasksViewTaskNode ?? throw new InvalidOperationException();
        ProcessNode(taskNode, tasksViewTaskNode, options, taskIdsMap, stateMachineToStackFrameMap, filteredFrames, map);
      }
    }

    private void ProcessNode([NotNull] ITaskNode<TValue> taskNode,
                             [NotNull] TasksViewTaskNode tasksViewTaskNode,
                             [NotNull] IValueFetchOptions options,
                             [NotNull] IReadOnlyDictionary<TaskDecorator<TValue>, int> taskIdMap,
                             [NotNull] IReadOnlyDictionary<long, AsyncStackFrame<TFrame>> stateMachineToStackFrameMap,
                             [NotNull] IReadOnlyDictionary<ICallStack, IReadOnlyCollection<int>> filteredFrames,
                             [NotNull] IReadOnlyDictionary<IAsyncGraphNode, TasksViewGraphNode> map)
    {
      var task = taskNode.Task;
      tasksViewTaskNode.ExecutionInfo = GetExecutionInfo(taskNode, options, stateMachineToStackFrameMap, filteredFrames);
      tasksViewTaskNode.Status = GetStatus(taskNode);
      tasksViewTaskNode.WaitsFor = GetWaitsFor(taskNode, map);
      tasksViewTaskNode.TaskId = GetTaskId(task, taskIdMap);
      tasksViewTaskNode.ParentId = GetParentId(task, taskIdMap);
    }

    private static int? GetParentId([NotNull] TaskDecorator<TValue> task, [NotNull] IReadOnlyDictionary<TaskDecorator<TValue>, int> taskIdMap)
    {
      var parent = task.GetParent();
      // Null when there is no parent, or when the parent received no id in this batch's map.
      return parent != null ? GetTaskId(parent, taskIdMap) : null;
    }

    private static int? GetTaskId([NotNull] TaskDecorator<TValue> task, [NotNull] IReadOnlyDictionary<TaskDecorator<TValue>, int> taskIdMap)
    {
      return taskIdMap.TryGetValue(task, out var result) ? result : null;
    }

    [CanBeNull]
    private ITasksViewNodeExecutionInfo GetExecutionInfo([NotNull] ITaskNode<TValue> taskNode,
                                                         [NotNull] IValueFetchOptions options,
                                                         [NotNull] IReadOnlyDictionary<long, AsyncStackFrame<TFrame>> stateMachineToStackFrameMap,
                                                         [NotNull] IReadOnlyDictionary<ICallStack, IReadOnlyCollection<int>> filteredFrames)
    {
      // A thread that is synchronously executing the task takes precedence over any async or
      // type-based information.
      var executionInfo = taskNode.ExecutionInfo;
      if (executionInfo != null)
      {
        var syncExecutionInfo = GetSyncExecutionInfo(executionInfo, filteredFrames);
        // An empty result falls through to the later sources instead of being returned.
        if (!syncExecutionInfo.IsEmpty())
          return syncExecutionInfo;
      }

      // A live async frame is preferred over the state machine's metadata because it points at an
      // actual frame on a current call stack.
      if (taskNode.StateMachine != null)
      {
        var fromFrame = GetAsyncFrameExecutionInfo(taskNode.StateMachine, stateMachineToStackFrameMap);
        if (fromFrame != null)
          return fromFrame;

        // Used when no call stack currently holds a frame for this state machine.
        var fromStateMachine = GetAsyncNoFrameExecutionInfo(taskNode.StateMachine);
        if (fromStateMachine != null)
          return fromStateMachine;
      }

      var taskAction = taskNode.Task.GetAction();
      if (taskAction != null)
      {
        var asyncDelegateExecutionInfo = GetAsyncDelegateExecutionInfo(options, taskAction);
        if (asyncDelegateExecutionInfo != null)
          return asyncDelegateExecutionInfo;
      }

      // Last resort; it never returns null, so a task always ends up with some execution info.
      return GetFromTaskClass(taskNode.Task);
    }

    [CanBeNull]
    private AsyncDelegateExecutionInfo GetAsyncDelegateExecutionInfo([NotNull] IValueFetchOptions options, [NotNull] IDelegateValueRole<TValue> taskAction)
    {
      // AllowFullInvokes is forwarded so that the delegate is only evaluated as far as the options
      // permit. A null result makes the caller fall through to the type-based label.
      var metadataMethodLite = taskAction.GetMethodPropertyAsMetadata(options.AllowFullInvokes());
      if (metadataMethodLite == null)
        return null;

      var delegateSourceInfo = taskAction.GetDelegateMethodSymbolsInfo(options.AllowFullInvokes(), myDebuggerSession);

      // The Mvid is null when the declaring assembly is unknown. The flag is true exactly when
      // symbol info for the delegate was found.
      return new AsyncDelegateExecutionInfo(metadataMethodLite.DeclaringType.Assembly?.Mvid,
                                            metadataMethodLite.MetadataToken,
                                            PresentDelegate(metadataMethodLite),
                                            delegateSourceInfo != null, delegateSourceInfo);
    }

    [CanBeNull]
    private StateMachineWithoutFrameExecutionInfo GetAsyncNoFrameExecutionInfo([NotNull] AsyncStateMachineDecorator<TValue> stateMachine)
    {
      var methodInfo = myAsyncMethodInfoProvider.Retrieve(stateMachine, SymbolsSourceType.FileIO);
      if (methodInfo == null)
        return null;

      var sequencePointAtAwait = methodInfo.SequencePointAtAwait;
      var presentation = methodInfo.Presentation;
      // Without a sequence point at the await, the location keeps the method name but has a null
      // document URL and zero line and column values.
      var sourceLocation = new SourceLocation(presentation.MethodNameWithGenericParameters,
                                              sequencePointAtAwait?.Document.Url,
                                              sequencePointAtAwait?.StartLine ?? 0,
                                              sequencePointAtAwait?.StartColumn ?? 0,
                                              sequencePointAtAwait?.EndLine ?? 0,
                                              sequencePointAtAwait?.EndColumn ?? 0);

      return new StateMachineWithoutFrameExecutionInfo(methodInfo.Mvid, methodInfo.MethodToken, sourceLocation, IsFrameWithSourceCode(methodInfo), presentation);
    }

    [CanBeNull]
    private static StateMachineWithAsyncFrameExecutionInfo GetAsyncFrameExecutionInfo([NotNull] AsyncStateMachineDecorator<TValue> stateMachine,
                                                                                 [NotNull] IReadOnlyDictionary<long, AsyncStackFrame<TFrame>> stateMachineToStackFrameMap)
    {
      // Null when no async frame in the call stacks matches this state machine's unique id.
      var asyncStackFrame = stateMachineToStackFrameMap.GetValueOrDefault(stateMachine.UniqueId);
      if (asyncStackFrame == null)
        return null;

      return new StateMachineWithAsyncFrameExecutionInfo(asyncStackFrame);
    }

    private static bool IsFrameWithSourceCode([NotNull] AsyncMethodInfo methodInfo)
    {
      // A hidden method, or one whose hidden status is unknown (null), counts as having no source.
      if (methodInfo.IsDebuggerHidden is true or null)
        return false;

      var sequencePointAtAwait = methodInfo.SequencePointAtAwait;
      if (sequencePointAtAwait == null)
        return false;

      // Only sequence points whose document comes from a managed PDB count as navigable source.
      return sequencePointAtAwait.Document.Origin == DebugDataOrigin.ManagedPdb;
    }

    [NotNull]
    private SyncExecutionInfo GetSyncExecutionInfo([NotNull] IExecutionInfo executionInfo,
                                                   [NotNull] IReadOnlyDictionary<ICallStack, IReadOnlyCollection<int>> filteredFrames)
    {
      // A frame is dropped when its call stack has filtered indices that include the frame's
      // index. For example, with stackA mapped to {0, 2}, frames 0 and 2 of stackA are removed,
      // and frames from stacks missing from the dictionary are kept.
      var frames = executionInfo.GetFrames().Where(x => !IsFilteredOutFrame(x)).ToArray();
      return new SyncExecutionInfo(executionInfo.ThreadId, frames);

      bool IsFilteredOutFrame(IStackFrame frame)
      {
        return filteredFrames.TryGetValue(frame.CallStack, out var frameIndices) && frameIndices.Contains(frame.Index);
      }
    }

    [NotNull]
    private static NoFrameExecutionInfo GetFromTaskClass([NotNull] TaskDecorator<TValue> taskObject)
    {
      var type = taskObject.Type;
      // Known runtime promise types are matched by their generic type definition name and shown as
      // the API that creates them; for example, a Task+WhenAllPromise is shown as Task.WhenAll.
      // Any other type is shown as its short C# name with aliases, with an empty method name.
      var (declaringTypeName, methodName) = type.GetGenericTypeDefinition().FullName switch
      {
        "System.Threading.Tasks.Task+DelayPromise" => ("Task", "Delay"),
        "System.Threading.Tasks.Task+DelayPromiseWithCancellation" => ("Task", "Delay"),
        "System.Threading.Tasks.Task+WhenAllPromise" => ("Task", "WhenAll"),
        "System.Threading.Tasks.Task+TwoTaskWhenAnyPromise`1" => ("Task", "WhenAny"),
        "System.Threading.Tasks.TaskFactory+CompleteOnInvokePromise" => ("Task", "WhenAny"),
        "System.Threading.Tasks.TaskFactory+CompleteOnInvokePromise`1" => ("Task", "WhenAny"),
        "System.Threading.Tasks.ContinuationTaskFromTask" => ("Task", "ContinueWith"),
        "System.Threading.Tasks.ContinuationResultTaskFromTask`1" => ("Task", "ContinueWith"),
        "System.Threading.Tasks.UnwrapPromise`1" => ("Task", "Run"),
        "System.Threading.Tasks.Task+CancellationPromise`1" => ("Task", "WaitAsync"),
        "System.Threading.Tasks.ValueTask`1+ValueTaskSourceAsTask" => ("ValueTask", "AsTask"),
        "System.Threading.Tasks.ValueTask+ValueTaskSourceAsTask" => ("ValueTask", "AsTask"),
        _ => (type.FormatCSharp(PresentationOptions.Default.WithOverridden(options =>
        {
          options.FullyQualifiedNames = false;
          options.UseTypeAliases = true;
        })), string.Empty)
      };

      // The method token is null and the source flag is false because no concrete method is known
      // here.
      return new NoFrameExecutionInfo(type.Assembly?.Mvid, null, MethodSignaturePresentation.ForTypeAndMethod(declaringTypeName, methodName), false);
    }

    [NotNull]
    private static IReadOnlyDictionary<long, AsyncStackFrame<TFrame>> GetStateMachineToStackFrameMap([NotNull] IEnumerable<CallStack> callStacks)
    {
      var asyncStackFrames = callStacks.SelectMany(x => x.GetAsyncFrames<TFrame>());
      // ToDictionary throws ArgumentException if two async frames share the same state machine id.
      return asyncStackFrames.ToDictionary(x => x.AsyncAsyncStateMachine.Id);
    }

    [NotNull]
    private IReadOnlyDictionary<TaskDecorator<TValue>, int> GetTaskIdsMap([NotNull] IEnumerable<ITaskNode<TValue>> taskNodes,
                                                                          [NotNull] IValueFetchOptions options)
    {
      var tasks = taskNodes.Select(x => x.Task);
      return myTaskIdManager.GetTaskIds(tasks, options);
    }

    private TasksViewNodeStatus GetStatus([NotNull] IAsyncGraphNode graphNode)
    {
      // Synchronous waiting outranks every other condition and makes the node Blocked.
      if (!graphNode.WaitsSynchronously().IsEmpty())
        return TasksViewNodeStatus.Blocked;

      var executionInfo = graphNode.ExecutionInfo;
      if (executionInfo != null)
      {
        // A non-null Next means the executing code is itself waiting on another node, so the node
        // is Blocked.
        if (executionInfo.Next != null)
          return TasksViewNodeStatus.Blocked;

        // Throws if the thread id is not known to the threads manager.
        var thread = myThreadsManager.GetThreadByIdOrThrow(executionInfo.ThreadId);
        // Deadlock is checked before plain blocking so that it is reported in place of Blocked;
        // the base implementation never reports one.
        if (IsDeadLocked(thread))
          return TasksViewNodeStatus.Deadlocked;

        return IsBlocked(thread) ? TasksViewNodeStatus.Blocked : TasksViewNodeStatus.Active;
      }

      // Nodes that are not executing but wait asynchronously are Awaiting; nodes with neither
      // execution nor waits are Scheduled.
      if (!graphNode.WaitsAsynchronously().IsEmpty())
        return TasksViewNodeStatus.Awaiting;

      return TasksViewNodeStatus.Scheduled;
    }

    /// <summary>
    /// Hook for subclasses; returning true marks an executing task as Deadlocked.
    /// </summary>
    protected virtual bool IsDeadLocked([NotNull] IThread thread)
    {
      return false;
    }

    [NotNull]
    protected virtual MethodSignaturePresentation PresentDelegate([NotNull] IMetadataMethodLite metadataMethodLite)
    {
      // Produces a short label without assembly, namespaces or parameters, using keyword aliases
      // such as int for type names.
      var methodFormattingOptions = new MethodFormattingOptions
      {
        AssemblyQualification = false,
        FullyQualifiedNames = false,
        UseTypeAliases = true,
        IgnoreParameters = true
      };
      return MethodSignaturePresentation.ForMethod(metadataMethodLite.FormatCSharp(methodFormattingOptions));
    }

    private bool IsBlocked([NotNull] IThread thread)
    {
      // A thread in WaitSleepJoin (sleeping, joining or waiting on a lock) counts as blocked.
      return thread.GetState().Has(ThreadState.WaitSleepJoin);
    }

    [NotNull]
    private static IReadOnlyCollection<TasksViewGraphNode> GetWaitsFor([NotNull] IAsyncGraphNode graphNode, [NotNull] IReadOnlyDictionary<IAsyncGraphNode, TasksViewGraphNode> map)
    {
      // Union removes duplicates between the async and sync waits. Next is appended afterwards
      // without deduplication.
      var nodes = graphNode.WaitsAsynchronously().Union(graphNode.WaitsSynchronously());
      var nextNode = graphNode.ExecutionInfo?.Next;
      if (nextNode != null)
        nodes = nodes.Append(nextNode);

      // The indexer throws if a waited-on node has no entry in the map; null entries are dropped.
      return nodes.SelectNotNull(node => map[node]).ToList();
    }
  }
}
