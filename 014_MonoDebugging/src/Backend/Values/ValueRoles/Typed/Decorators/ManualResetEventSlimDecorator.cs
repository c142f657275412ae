/*
 * Wraps an object role recognised as a ManualResetEventSlim. It adds no members beyond the base
 * decorator, so passing the type test is all it provides.
 */
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators
{
  /// <summary>A <c>ManualResetEventSlim</c>, which a thread waits on while it blocks on a task.</summary>
  public sealed class ManualResetEventSlimDecorator<TValue> : ObjectValueRoleDecorator<TValue>, ITypedObjectValueRole<TValue, ManualResetEventSlimDecorator<TValue>>
    where TValue : class
  {
    private ManualResetEventSlimDecorator([NotNull] IObjectValueRole<TValue> role, [NotNull] IValueFetchOptions options) : base(role, options)
    {
    }

    /// <summary>
    /// Unlike the name tests of the other decorators, this test goes through IsInstanceOfType, so
    /// whether derived types also pass depends on that helper.
    /// </summary>
    public static bool IsInstance(IMetadataTypeLite type) =>
      MetadataTypeLiteEx.IsInstanceOfType(type, "System.Threading.ManualResetEventSlim");

    public static ManualResetEventSlimDecorator<TValue> Create(IObjectValueRole<TValue> role, IValueFetchOptions options) => new(role, options);
  }
}
