using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LanraRio.Wpf.XamlReloader.Preserving.Tracking;

/// <summary>
/// Marks the property dirty when any of triggers fired.
/// </summary>
/// <param name="ElementType">Element Type.</param>
/// <param name="Property">WPF Property.</param>
/// <param name="Triggers">WPF (Routed) Events to handle.</param>
/// <param name="CheckOriginalSource">Does event have an OriginalSource property to compare to sender.</param>
public record EventDirtyRule(Type ElementType, DependencyProperty Property, RoutedEvent[] Triggers, bool CheckOriginalSource=false)
  : IDirtyPropertyRule;
