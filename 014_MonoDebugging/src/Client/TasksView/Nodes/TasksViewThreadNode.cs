using System.Diagnostics.CodeAnalysis;
using Mono.Debugging.Client.TasksView.Nodes.Execution;

namespace Mono.Debugging.Client.TasksView.Nodes
{
  /// <summary>
  /// Represents a thread node in the tasks view graph.
  /// </summary>
  public class TasksViewThreadNode : TasksViewGraphNode
  {
    /// <summary>
    ///   Gets executioner info for the thread.
    /// </summary>
    public SyncExecutionInfo ExecutionInfo { [return: NotNull] get; set; }

    /// <summary>
    ///   Gets id of this thread.
    /// </summary>
    public long ThreadId { get; set; }
  }
}
