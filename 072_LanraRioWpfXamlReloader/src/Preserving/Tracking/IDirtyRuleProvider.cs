using System;
using System.Collections.Generic;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Preserving.Tracking;

/// <summary>
/// A interface for tracking property dirtiness.
/// </summary>
public interface IDirtyPropertyRule {
  /// The type of the element.
  Type ElementType { get; }

  /// The dependency property of the element.
  DependencyProperty Property { get; }
}

/// <summary>
/// Provides dirty property rules for various elements.
/// </summary>
public interface IDirtyRuleProvider {

  /// <summary>
  /// Gets the dirty property rules.
  /// </summary>
  /// <returns>An enumerable collection of dirty property rules.</returns>
  IEnumerable<IDirtyPropertyRule> Get();
}
