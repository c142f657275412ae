namespace Mono.Debugging.Client.TasksView.Nodes.Execution
{
  /// <summary>Where a tasks view node runs or stands: a thread's frames, an async frame, or only a method.</summary>
  public interface ITasksViewNodeExecutionInfo
  {
  }
}
