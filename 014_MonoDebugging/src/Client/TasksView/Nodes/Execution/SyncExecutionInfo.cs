/*
 * Execution info for a thread running synchronously: its id and the stack frames to show, stored
 * as given. IsEmpty returns true exactly when that frame collection holds no frames.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.TasksView.Nodes.Execution
{
  /// <summary>
  ///   Describes synchronous thread execution with its call stack.
  /// </summary>
  public class SyncExecutionInfo : ITasksViewNodeExecutionInfo
  {
    public SyncExecutionInfo(long threadId, [NotNull] IReadOnlyCollection<IStackFrame> frames)
    {
      ThreadId = threadId;
      Frames = frames;
    }

    public long ThreadId { get; }

    [NotNull]
    public IReadOnlyCollection<IStackFrame> Frames { get; }

    public bool IsEmpty()
    {
      return Frames.Count == 0;
    }
  }
}
