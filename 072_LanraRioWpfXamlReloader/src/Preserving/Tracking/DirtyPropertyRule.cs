/*
 * Typed shorthand for an event rule that takes the element type from TElement, so callers give
 * only the property and triggers.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanraRio.Wpf.XamlReloader.Preserving.Tracking;

internal record DirtyPropertyRule<TElement>(
  DependencyProperty Property,
  RoutedEvent[] Triggers,
  bool CheckOriginalSource = false)
  : EventDirtyRule(typeof(TElement), Property, Triggers, CheckOriginalSource)
  where TElement : DependencyObject;
