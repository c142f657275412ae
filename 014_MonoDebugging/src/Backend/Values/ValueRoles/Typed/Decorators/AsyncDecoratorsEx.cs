/*
 * Turns value references into typed decorators for the runtime's async machinery: state machines,
 * their boxes, move-next runners and ManualResetEventSlim. Each method only picks the decorator
 * type. The type test and construction are left to TypedObjectValueRole.TryCreate or
 * AsTypedObjectSafeNoThrow, and their null result is passed on unchanged.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>Reads a reference as one of the runtime's async objects; "Safe" gives null for another object, "NoThrow" also when reading fails.</summary>
  public static class AsyncDecoratorsEx
  {
    /// <summary>
    /// Works in two steps. AsObjectSafe must first yield an object role; otherwise the result is
    /// null and no type test runs. Only then does TryCreate test and wrap the role. The reference
    /// must be non-null, unlike in the NoThrow methods below.
    /// </summary>
    [CanBeNull]
    public static AsyncStateMachineDecorator<TValue> AsStateMachineSafe<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      reference.AsObjectSafe(options) is { } role ? TypedObjectValueRole.TryCreate<AsyncStateMachineDecorator<TValue>, TValue>(role, options) : null;

    [CanBeNull]
    public static AsyncStateMachineBoxDecorator<TValue> AsStateMachineBoxSafeNoThrow<TValue>([CanBeNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      reference.AsTypedObjectSafeNoThrow<AsyncStateMachineBoxDecorator<TValue>, TValue>(options);

    [CanBeNull]
    public static MoveNextRunnerDecorator<TValue> AsMoveNextRunnerSafeNoThrow<TValue>([CanBeNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      reference.AsTypedObjectSafeNoThrow<MoveNextRunnerDecorator<TValue>, TValue>(options);

    [CanBeNull]
    public static ManualResetEventSlimDecorator<TValue> AsManualResetEventSlimSafeNoThrow<TValue>([CanBeNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      reference.AsTypedObjectSafeNoThrow<ManualResetEventSlimDecorator<TValue>, TValue>(options);
  }
}
