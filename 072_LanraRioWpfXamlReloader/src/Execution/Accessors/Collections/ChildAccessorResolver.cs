/*
 * Finds an accessor that reads and edits the children of a WPF object. It gives a list-backed
 * accessor when the chosen property holds an IList, and a single-value property accessor when it
 * doesn't. With an explicit property name, lookup goes by that property; without one, it tries
 * panel children, then items, then the type's content property. Collection lookup by name tries an
 * attached getter, then a dependency property, then a plain CLR property. The Try methods return
 * null when nothing fits, and their counterparts throw instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;

internal static class ChildAccessorResolver {
  public static IChildAccessor Resolve(DependencyObject parent, [CanBeNull] string hostPropertyName) =>
    TryResolve(parent, hostPropertyName)
    ?? throw new InvalidOperationException($"No child host found on {parent.Display()} for key {hostPropertyName}");

  /// <summary>
  /// An empty name is treated like a missing one and falls back to content lookup.
  /// </summary>
  [CanBeNull]
  public static IChildAccessor TryResolve(DependencyObject parent, [CanBeNull] string hostPropertyName) =>
    !string.IsNullOrEmpty(hostPropertyName)
      ? TryResolveExplicitProperty(parent, hostPropertyName)
      : TryResolveFromContent(parent);

  /// <summary>Resolves a collection target by name. <paramref name="attachedOwnerType"/> allows attached collections registered on a different type.</summary>
  public static IChildAccessor ResolveCollection(object target, string propertyName, [CanBeNull] Type attachedOwnerType) =>
    TryResolveCollection(target, propertyName, attachedOwnerType) ?? throw new InvalidOperationException($"Could not resolve collection '{propertyName}' on {(target is DependencyObject d ? d.Display() : target.GetType().Name)}, ownerType={attachedOwnerType?.Name}");

  [CanBeNull]
  public static IChildAccessor TryResolveCollection(object target, string propertyName, [CanBeNull] Type attachedOwnerType) {
    if (target is DependencyObject depObj) {
      // The attached getter is tried first, so a list found through the other owner type wins over
      // a same-named dependency property on the target.
      if (attachedOwnerType is not null)
        if (TryResolveAttachedList(attachedOwnerType, propertyName, depObj) is { } attachedList)
          return new ListChildAccessor(attachedList);

      if (DependencyPropertyRegistryAccessor.TryFromName(propertyName, depObj.GetType()) is { } dp
          && depObj.GetValue(dp) is IList dpCollection)
        return new ListChildAccessor(dpCollection);
    }

    // Every target, dependency object or not, can reach this step; an absent or null property, or
    // one that isn't an IList, gives null.
    if (target.GetType().GetProperty(propertyName)?.GetValue(target) is IList imcList)
      return new ListChildAccessor(imcList);

    return null;
  }

  /// <summary>
  /// Looks for a public static Get&lt;name&gt;(DependencyObject) method on the owner type, the
  /// usual getter shape for attached properties, and calls it with the target.
  /// </summary>
  [CanBeNull]
  private static IList TryResolveAttachedList(Type attachedOwnerType, string propertyName, DependencyObject target) =>
    attachedOwnerType
      .GetMethod(
        $"Get{propertyName}",
        BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy,
        null,
        [typeof(DependencyObject)],
        null
      )
      ?.Invoke(null, [target]) as IList;

  [CanBeNull]
  private static IChildAccessor TryResolveFromContent(object parent) {
    if (parent is Panel panel)
      return new ListChildAccessor(panel.Children);

    // Items is used only while ItemsSource is unset, since WPF doesn't allow direct edits to Items
    // while a source is bound.
    if (parent is ItemsControl { ItemsSource: null } itemsControl)
      return new ListChildAccessor(itemsControl.Items);

    var         contentProperty = ResolveContentProperty(parent.GetType());
    if (contentProperty?.GetValue(parent) is IList contentList)
      return new ListChildAccessor(contentList);

    // A content property that holds a single value or null is edited by replacing the value, which
    // needs a setter.
    if (contentProperty is { CanWrite: true })
      return new PropertyChildAccessor(parent, contentProperty);

    return null;
  }

  [CanBeNull]
  private static PropertyInfo ResolveContentProperty(Type ownerType) =>
    Attribute.GetCustomAttribute(ownerType, typeof(ContentPropertyAttribute)) is not ContentPropertyAttribute contentProperty
      ? null
      : ownerType.GetProperty(contentProperty.Name);

  [CanBeNull]
  private static IChildAccessor TryResolveExplicitProperty(object parent, string propertyName) {
    var       property  = parent.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
    if (property is null)
      return null;

    if (property.GetValue(parent) is IList list)
      return new ListChildAccessor(list);

    // A read-only property that doesn't hold a list can't be edited, so it gives null.
    return property.CanWrite ? new PropertyChildAccessor(parent, property) : null;
  }
}
