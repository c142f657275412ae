using System.Collections.Generic;

namespace Mono.Debugging.Client.TasksView.Nodes
{
  /// <summary>A node the tasks view shows: a task or a thread, its state and the nodes it waits for.</summary>
  public interface ITasksViewGraphNode
  {
    TasksViewNodeStatus Status { get; }

    IReadOnlyCollection<ITasksViewGraphNode> WaitsFor { get; }
  }
}
