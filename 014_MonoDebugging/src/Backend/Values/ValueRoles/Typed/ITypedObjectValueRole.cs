using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.List;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed
{
  /// <summary>
  /// An object role that knows the runtime type it stands for (a task, a state machine...) and
  /// reads that type's own fields.
  /// </summary>
  public interface ITypedObjectValueRole<TValue, out TSelf> : IObjectValueRole<TValue>
    where TSelf : class, ITypedObjectValueRole<TValue, TSelf>
    where TValue : class
  {
    /// <summary>Whether an object of the type can be seen through this role.</summary>
    static abstract bool IsInstance([NotNull] IMetadataTypeLite type);

    [NotNull] static abstract TSelf Create([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options);
  }

  public static class TypedObjectValueRole
  {
    /// <summary>The object seen through the typed role; null when it is not an instance of the role's type.</summary>
    [CanBeNull]
    public static TTyped TryCreate<TTyped, TValue>([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options)
      where TTyped : class, ITypedObjectValueRole<TValue, TTyped>
      where TValue : class =>
      role as TTyped ?? (TTyped.IsInstance(role.Type) ? TTyped.Create(role, options) : null);

    /// <summary>
    /// The object seen through the most specific typed role of the runtime's async machinery and
    /// collections that fits its type; the role itself when none fits.
    /// </summary>
    [NotNull]
    public static IObjectValueRole<TValue> Decorate<TValue>([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      role is ObjectValueRoleDecorator<TValue> || role is IDelegateValueRole<TValue>
        ? role
        : (IObjectValueRole<TValue>)TryCreate<AsyncStateMachineBoxDecorator<TValue>, TValue>(role, options)
          ?? TryCreate<TaskDecorator<TValue>, TValue>(role, options)
          ?? TryCreate<AsyncStateMachineDecorator<TValue>, TValue>(role, options)
          ?? TryCreate<MoveNextRunnerDecorator<TValue>, TValue>(role, options)
          ?? TryCreate<AwaitTaskContinuationDecorator<TValue>, TValue>(role, options)
          ?? TryCreate<ContinueWithTaskContinuationDecorator<TValue>, TValue>(role, options)
          ?? TryCreate<ContinuationWrapperDecorator<TValue>, TValue>(role, options)
          ?? TryCreate<ManualResetEventSlimDecorator<TValue>, TValue>(role, options)
          ?? (IObjectValueRole<TValue>)TryCreate<ListDecorator<TValue>, TValue>(role, options)
          ?? role;
  }
}
