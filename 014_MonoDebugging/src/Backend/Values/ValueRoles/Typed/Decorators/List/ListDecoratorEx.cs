using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.List
{
  public static class ListDecoratorEx
  {
    /// <summary>The value as a List&lt;T&gt;; null when it is another object or reading it fails.</summary>
    [CanBeNull]
    public static ListDecorator<TValue> AsListSafeNoThrow<TValue>([CanBeNull] this IValueReference<TValue> reference, [NotNull] IValueFetchOptions options)
      where TValue : class =>
      reference.AsTypedObjectSafeNoThrow<ListDecorator<TValue>, TValue>(options);
  }
}
