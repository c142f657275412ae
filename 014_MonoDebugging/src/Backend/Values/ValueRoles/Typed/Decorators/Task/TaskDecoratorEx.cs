using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task
{
  public static class TaskDecoratorEx
  {
    /// <summary>The value as a task; null when it is another object.</summary>
    [CanBeNull]
    public static TaskDecorator<TValue> AsTaskSafe<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      reference.AsObjectSafe(options) is { } role ? TypedObjectValueRole.TryCreate<TaskDecorator<TValue>, TValue>(role, options) : null;

    /// <summary>The value as a task; null when it is another object or reading it fails.</summary>
    [CanBeNull]
    public static TaskDecorator<TValue> AsTaskSafeNoThrow<TValue>([CanBeNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      reference.AsTypedObjectSafeNoThrow<TaskDecorator<TValue>, TValue>(options);
  }
}
