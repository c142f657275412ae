/*
 * Turns a property name on a WPF object into an accessor for that object and property. Lookup runs
 * against the object's runtime type and optional XAML namespace, and only an exact match counts,
 * so Resolve throws where TryResolve returns null.
 */
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;
using JetBrains.Annotations;
using System;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;

internal static class DependencyPropertyResolver {
  public static IDependencyPropertyAccessor Resolve(DependencyObject target, string propertyName, XamlNamespace? ns = null) =>
    TryResolve(target, propertyName, ns) ??
    throw new InvalidOperationException($"Property '{propertyName}' not found on {target.Display()}");

  [CanBeNull]
  public static IDependencyPropertyAccessor TryResolve(DependencyObject target, string propertyName, XamlNamespace? ns = null) {
    var targetType = target.GetType();
    // Any result other than ExactDependencyPropertyMatch, including no match at all, makes
    // TryResolve return null.
    var lookupResult = DependencyPropertyLookup.Unsafe.TryFind(propertyName, targetType, ns);

    return lookupResult is ExactDependencyPropertyMatch exactDependencyPropertyMatch
      ? From(target, exactDependencyPropertyMatch.Value)
      : null;
  }

  public static IDependencyPropertyAccessor From(DependencyObject target, DependencyProperty property) =>
    new DependencyPropertyAccessor(target, property);
}
