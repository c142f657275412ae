/*
 * Models a wait-all frame with two optional links: a thread-local execution frame, which is also
 * `Next`, and a manual-reset-event wait frame. `Rebase` builds a new instance that points back to
 * the one it came from through `MoreSpecificFrame`, so rebased frames form a chain. `GetMres` and
 * `GetTasks` search that chain in opposite orders. `GetMres` checks this frame first, while
 * `GetTasks` checks earlier frames first and reads the stack frame's `tasks` argument only as a
 * fallback.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.List;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class TaskWaitAllFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
  where TValue : class
{
  private TaskWaitAllFrame(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> executeWithThreadLocal,
    [CanBeNull] ManualResetEventSlimWaitFrame<TValue, TStackFrame> manualResetEventSlimWait,
    [CanBeNull] TaskWaitAllFrame<TValue, TStackFrame> moreSpecificFrame) : base(frame)
  {
    ExecuteWithThreadLocal = executeWithThreadLocal;
    ManualResetEventSlimWait = manualResetEventSlimWait;
    // Only `Rebase` sets this link; every factory leaves it null.
    MoreSpecificFrame = moreSpecificFrame;
  }

  [CanBeNull]
  public ExecuteWithThreadLocalFrame<TValue, TStackFrame> ExecuteWithThreadLocal { get; }

  [CanBeNull]
  public ManualResetEventSlimWaitFrame<TValue, TStackFrame> ManualResetEventSlimWait { get; }

  [CanBeNull]
  public TaskWaitAllFrame<TValue, TStackFrame> MoreSpecificFrame { get; }

  /// <summary>
  /// The chain continues only through the thread-local frame; the wait frame is reachable just
  /// through `GetMres`.
  /// </summary>
  public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => ExecuteWithThreadLocal;

  public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

  public static TaskWaitAllFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame) =>
    new(frame, null, null, null);

  public static TaskWaitAllFrame<TValue, TStackFrame> WithExecuteWithThreadLocal(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> executeWithThreadLocal) =>
    new(frame, executeWithThreadLocal, null, null);

  public static TaskWaitAllFrame<TValue, TStackFrame> WithManualResetEventSlimWait(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] ManualResetEventSlimWaitFrame<TValue, TStackFrame> manualResetEventSlimWait) =>
    new(frame, null, manualResetEventSlimWait, null);

  /// <summary>
  /// Passes `this` as the more specific frame, so A rebased to B and then to C gives C→B→A, and
  /// lookups can still reach A's data.
  /// </summary>
  public TaskWaitAllFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame) =>
    new(frame ?? Frame, ExecuteWithThreadLocal, ManualResetEventSlimWait, this);

  /// <summary>
  /// Own wait frame first, then recursively each earlier frame; null if none holds one.
  /// </summary>
  [CanBeNull]
  public ManualResetEventSlimDecorator<TValue> GetMres([NotNull] IPresentationOptions options) =>
    ManualResetEventSlimWait?.GetMres(options)
    ?? MoreSpecificFrame?.GetMres(options);

  /// <summary>
  /// Recurses to the oldest frame first and takes the first non-empty list on the way back. If C
  /// and B find nothing but A finds two pending tasks, C returns A's two.
  /// </summary>
  [NotNull]
  public IReadOnlyList<TaskDecorator<TValue>> GetTasks([NotNull] IPresentationOptions options) =>
    MoreSpecificFrame?.GetTasks(options) switch
    {
      { Count: > 0 } tasks => tasks,
      _ => GetTasksFromCurrentFrame(options)
    };

  [NotNull]
  private IReadOnlyList<TaskDecorator<TValue>> GetTasksFromCurrentFrame([NotNull] IPresentationOptions options)
  {
    // Yields an empty list when there is no stack frame, no `tasks` argument, or the value has the
    // wrong type. `SingleOrDefault` throws if two arguments carry that name.
    if (Frame?.GetArguments2(options).SingleOrDefault(x => x.SimpleName == "tasks") is not IValue<TValue> tasksValue)
      return [];

    // A value that can't be read as a list also gives an empty result rather than an exception.
    if (tasksValue.ValueReference.AsListSafeNoThrow(options) is not ListDecorator<TValue> list)
      return [];


    // Elements that can't be read as tasks come back null and are dropped here.
    var tasksFromList = list.GetElementReferences()
      .Select(elementReference => elementReference.AsTaskSafeNoThrow(options))
      .Where(task => task != null)
      .ToList();

    // Completed tasks are removed, so a list where every task has finished yields empty and lets
    // an outer frame fall back to its own argument.
    var result = tasksFromList
      .Where(x => x.NotCompleted())
      .ToList();

    return result;
  }
}
