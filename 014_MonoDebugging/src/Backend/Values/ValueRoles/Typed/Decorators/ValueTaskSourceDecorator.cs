using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>A <c>ManualResetValueTaskSourceCore</c>: the promise an async iterator completes with each value or its end.</summary>
  public sealed class ValueTaskSourceDecorator<TValue> : ObjectValueRoleDecorator<TValue> where TValue : class
  {
    public ValueTaskSourceDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    public bool IsCompleted() => GetPrimitiveField<bool>("_completed");
  }
}
