/*
 * Extends the async state machine decorator for async iterators. These are recognised by a field
 * that holds the promise, and that promise is read as a ValueTaskSourceDecorator sharing this
 * decorator's options.
 */
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>
  /// The state machine of an async iterator: besides its builder it holds the promise
  /// (<c>&lt;&gt;v__promiseOfValueOrEnd</c>) its consumer awaits.
  /// </summary>
  public sealed class AsyncIteratorStateMachineDecorator<TValue> : AsyncStateMachineDecorator<TValue> where TValue : class
  {
    private const string PromiseFieldName = "<>v__promiseOfValueOrEnd";

    internal AsyncIteratorStateMachineDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    /// <summary>
    /// Returns true when any field the type lists has exactly the promise field's name; a type with
    /// no fields gives false.
    /// </summary>
    internal static bool IsIteratorStateMachine([NotNull] IMetadataTypeLite type)
    {
      foreach (var field in type.GetFields())
        if (field.Name == PromiseFieldName)
          return true;
      return false;
    }

    /// <summary>
    /// A missing or null promise field throws a ValueError instead of returning null.
    /// </summary>
    [NotNull]
    public ValueTaskSourceDecorator<TValue> GetPromiseOfValueOrEnd() =>
      new(GetObjectField(PromiseFieldName) ?? throw Mono.Debugging.Backend.Values.ValueReferences.ValueErrors.ValueError("The iterator has no promise"), Options);
  }
}
