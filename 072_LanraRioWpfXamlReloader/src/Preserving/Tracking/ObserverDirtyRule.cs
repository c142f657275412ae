using System;
using System.Windows;
using System.Windows.Controls;

namespace LanraRio.Wpf.XamlReloader.Preserving.Tracking;

/// <summary>
/// Marks property dirty when property value is changed after element loaded.
/// Use for "engine-driven" properties.
/// </summary>
/// <param name="ElementType">Element Type.</param>
/// <param name="Property">WPF Property.</param>
public record ObserverDirtyRule(Type ElementType, DependencyProperty Property) : IDirtyPropertyRule;
