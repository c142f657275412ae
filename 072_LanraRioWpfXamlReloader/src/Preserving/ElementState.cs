/*
 * Holds the dependency property values and focus flag captured for one element and writes them
 * back onto that element through Restore. The generic record exposes the same element under its
 * concrete type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using LanraRio.Wpf.XamlReloader.Preserving.Tracking;
using LanraRio.Wpf.XamlReloader.Utils.Bindings;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Preserving;

public record ElementState(DependencyObject Element)
{
  public Dictionary<DependencyProperty, object?> DpValues { get; set; } = new ();
  public bool WasFocused { get; set; }
  
  /// <summary>
  /// Elements that are neither FrameworkElement nor FrameworkContentElement have no load state, so
  /// they always count as alive.
  /// </summary>
  public bool IsAlive => Element switch
  {
    FrameworkElement fe => fe.IsLoaded,
    FrameworkContentElement fce => fce.IsLoaded,
    _ => true
  };

  public virtual void Restore()
  {
    foreach (var pair in DpValues)
    {
      // Only properties the tracker reports as not Clean are written back. A Clean property keeps
      // whatever value the reloaded markup gives it.
      var isOverridden = DirtyPropertyTracker.GetDirtyState(Element, pair.Key) != DirtyState.Clean;

      // Properties whose local value is a binding expression are skipped, which leaves the live
      // binding to supply the value.
      if (isOverridden && !Element.HasBinding(pair.Key))
        Element.SetValue(pair.Key, pair.Value);
    }

    if (WasFocused && Element is UIElement uiElement)
      Keyboard.Focus(uiElement);
  }
}

public record ElementState<TElement>(TElement Element) : ElementState(Element)
  where TElement : DependencyObject
{
  /// <summary>
  /// The cast cannot fail because the constructor only accepts a TElement.
  /// </summary>
  public new TElement Element => (TElement)base.Element;
}
