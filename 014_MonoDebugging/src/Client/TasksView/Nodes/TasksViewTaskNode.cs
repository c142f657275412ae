using JetBrains.Annotations;
using Mono.Debugging.Client.TasksView.Nodes.Execution;

namespace Mono.Debugging.Client.TasksView.Nodes
{
  /// <summary>
  /// Represents a task node in tasks view graph.
  /// </summary>
  public class TasksViewTaskNode : TasksViewGraphNode
  {
    /// <summary>
    /// Gets executioner info if the task is running.
    /// </summary>
    [CanBeNull]
    public ITasksViewNodeExecutionInfo ExecutionInfo { get; set; }

    /// <summary>
    /// Gets the id of this task.
    /// </summary>
    public int? TaskId { get; set; }

    /// <summary>
    /// Gets the id of the parent task if there is any.
    /// </summary>
    public int? ParentId { get; set; }
  }
}
