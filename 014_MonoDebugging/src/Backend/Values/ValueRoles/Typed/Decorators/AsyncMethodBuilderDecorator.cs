using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>
  /// The builder of an async method (of a Task, a ValueTask or void): it holds the task the method
  /// completes, directly or through the builder it wraps.
  /// </summary>
  public sealed class AsyncMethodBuilderDecorator<TValue> : ObjectValueRoleDecorator<TValue> where TValue : class
  {
    public AsyncMethodBuilderDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    /// <summary>The method's task; null while the builder has not made it yet.</summary>
    [CanBeNull]
    public TaskDecorator<TValue> GetTask()
    {
      if (GetObjectField("m_task", "_task") is { } task)
        return TypedObjectValueRole.TryCreate<TaskDecorator<TValue>, TValue>(task, Options);

      // AsyncVoidMethodBuilder and the builders of older runtimes wrap another builder.
      return GetObjectField("_builder", "m_builder") is { } inner ? new AsyncMethodBuilderDecorator<TValue>(inner, Options).GetTask() : null;
    }
  }
}
