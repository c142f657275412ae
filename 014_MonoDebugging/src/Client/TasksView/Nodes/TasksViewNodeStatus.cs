namespace Mono.Debugging.Client.TasksView.Nodes
{
  /// <summary>The state of a task or thread in the tasks view.</summary>
  public enum TasksViewNodeStatus
  {
    /// <summary>Runs on a thread that is not waiting.</summary>
    Active,
    /// <summary>Waits synchronously (its thread waits, sleeps or joins, or runs something it waits for).</summary>
    Blocked,
    /// <summary>Its thread is part of a deadlock.</summary>
    Deadlocked,
    /// <summary>Runs on no thread and awaits other tasks.</summary>
    Awaiting,
    /// <summary>Runs on no thread and awaits nothing: it is waiting to be run.</summary>
    Scheduled,
  }
}
