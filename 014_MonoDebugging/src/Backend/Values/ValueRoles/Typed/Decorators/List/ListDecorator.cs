/*
 * Reads a List<T> in the debuggee as element references. The count comes from _size, and the
 * references come from the _items backing array, cut to that count.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.List
{
  /// <summary>A <c>System.Collections.Generic.List&lt;T&gt;</c>: its items are the first <c>_size</c> elements of <c>_items</c>.</summary>
  public sealed class ListDecorator<TValue> : ObjectValueRoleDecorator<TValue>, ITypedObjectValueRole<TValue, ListDecorator<TValue>>
    where TValue : class
  {
    private ListDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    public static bool IsInstance(IMetadataTypeLite type) => type.Is("System.Collections.Generic.List`1");

    public static ListDecorator<TValue> Create(IObjectValueRole<TValue> role, IValueFetchOptions options) => new(role, options);

    [NotNull]
    public IEnumerable<IValueReference<TValue>> GetElementReferences()
    {
      var size = GetPrimitiveField<int>("_size");
      // The backing array can be longer than the list, so Take trims the spare slots: with _size 3
      // and a capacity of 4, only indices 0 to 2 come back. A size of 0 skips reading _items
      // altogether.
      return size == 0 ? Enumerable.Empty<IValueReference<TValue>>() : GetField("_items").AsArray(Options).GetElementReferences().Take(size);
    }
  }
}
