using System;

namespace LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;

/// <summary>
/// A null result means the name did not resolve on the owner type.
/// </summary>
interface IDependencyPropertyMatcher {
  /// <summary>
  /// Returns a match or null if name doesn’t resolve.
  /// </summary>
  DependencyPropertyMatch TryMatch(string propertyName, Type ownerType);
}
