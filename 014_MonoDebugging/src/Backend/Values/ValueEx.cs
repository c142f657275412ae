/*
 * Extension methods that build Value<TValue> objects from value references. The three services
 * come either one by one or from an IValueServicesFacade that supplies them.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.Render;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.MetadataLite.Services;

namespace Mono.Debugging.Backend.Values
{
  /// <summary>Makes the values the debugger shows of the references it reads.</summary>
  public static class ValueEx
  {
    [NotNull]
    public static IValue<TValue> ToValue<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] IValueRoleFactory<TValue> roleFactory,
      [NotNull] IValueRenderers<TValue> renderers, [NotNull] IValueMetadataProvider<TValue> metadataProvider) =>
      new Value<TValue>(reference, roleFactory, renderers, metadataProvider);

    /// <summary>
    /// Uses only the facade's RoleFactory, ValueRenderers and ValueMetadataProvider.
    /// </summary>
    [NotNull]
    public static IValue<TValue> ToValue<TValue>([NotNull] this IValueReference<TValue> reference, [NotNull] IValueServicesFacade<TValue> facade)
      where TValue : class =>
      reference.ToValue(facade.RoleFactory, facade.ValueRenderers, facade.ValueMetadataProvider);

    /// <summary>
    /// Select is lazy: no Value is made until the result is enumerated, and each enumeration makes
    /// new Value objects. A caller that reuses the sequence gets fresh wrappers each time.
    /// </summary>
    [NotNull]
    public static IEnumerable<IValue<TValue>> ToValues<TValue>([NotNull] this IEnumerable<IValueReference<TValue>> references, [NotNull] IValueRoleFactory<TValue> roleFactory,
      [NotNull] IValueRenderers<TValue> renderers, [NotNull] IValueMetadataProvider<TValue> metadataProvider) =>
      references.Select(reference => reference.ToValue(roleFactory, renderers, metadataProvider));

    [NotNull]
    public static IEnumerable<IValue<TValue>> ToValues<TValue>([NotNull] this IEnumerable<IValueReference<TValue>> references, [NotNull] IValueServicesFacade<TValue> facade)
      where TValue : class =>
      references.Select(reference => reference.ToValue(facade));
  }
}
