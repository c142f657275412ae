using System.Windows;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving;

/// <summary>
/// Savers are tried in Order; CanHandle filters the elements each saver receives.
/// </summary>
public interface IStateSaver {
  /// <summary>Ordering helper – lower value runs earlier.</summary>
  int Order { get; }

  /// <summary>Can this saver handle the supplied element?</summary>
  bool CanHandle(DependencyObject element);

  /// <summary>
  ///   Uses this strategy to serialize the supplied element and any properties we care about into an ElementState
  /// </summary>
  [CanBeNull]
  ElementState Capture(DependencyObject element);
}
