/*
 * Tasks view execution info for an async state machine that holds the async stack frame it was
 * built with. The constructor stores the frame without any check, so callers must pass a non-null
 * one.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.DelegateSubscribers;

namespace Mono.Debugging.Client.TasksView.Nodes.Execution
{
  /// <summary>
  /// Describes a state machine in the async call.
  /// </summary>
  public class StateMachineWithAsyncFrameExecutionInfo : ITasksViewNodeExecutionInfo
  {
    public StateMachineWithAsyncFrameExecutionInfo([NotNull] IStackFrame asyncStackFrame)
    {
      AsyncStackFrame = asyncStackFrame;
    }

    [NotNull]
    public IStackFrame AsyncStackFrame { get; }
  }
}
