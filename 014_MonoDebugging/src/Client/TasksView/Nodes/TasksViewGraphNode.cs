using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mono.Debugging.Client.TasksView.Nodes
{
  /// <summary>
  /// Base class for graph nodes used by the tasks view.
  /// </summary>
  public abstract class TasksViewGraphNode : ITasksViewGraphNode
  {
    /// <summary>
    /// Gets the status of this node.
    /// </summary>
    public TasksViewNodeStatus Status { get; set; }

    /// <summary>
    /// Gets the tasks waited on by this node.
    /// </summary>
    public IReadOnlyCollection<ITasksViewGraphNode> WaitsFor { get; set; }
  }
}
