using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.TasksView.Tasks
{
  /// <summary>
  /// The ids of tasks as the runtime gave them (<c>Task.Id</c>). The runtime gives a task its id
  /// when the id is first asked for; a task that has none yet is left out rather than given one.
  /// </summary>
  [DebuggerSessionComponent]
  public class TaskIdManager<TValue> where TValue : class
  {
    /// <summary>The ids of the tasks that have one; a task is found in the result by the object it stands for.</summary>
    [NotNull]
    public IReadOnlyDictionary<TaskDecorator<TValue>, int> GetTaskIds([NotNull] IEnumerable<TaskDecorator<TValue>> tasks,
                                                                       [NotNull] IValueFetchOptions options)
    {
      var ids = new Dictionary<TaskDecorator<TValue>, int>(SameObjectComparer.Instance);
      foreach (var task in tasks)
      {
        var id = task.GetId();
        if (id != 0)
          ids[task] = id;
      }

      return ids;
    }

    private sealed class SameObjectComparer : IEqualityComparer<TaskDecorator<TValue>>
    {
      public static readonly SameObjectComparer Instance = new();

      public bool Equals(TaskDecorator<TValue> x, TaskDecorator<TValue> y) =>
        ReferenceEquals(x, y) || x != null && y != null && x.UniqueId == y.UniqueId;

      public int GetHashCode(TaskDecorator<TValue> obj) => obj.UniqueId.GetHashCode();
    }
  }
}
