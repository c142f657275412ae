using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

/// <summary>
/// Reopens the submenu and restores keyboard focus once the menu item is reloaded.
/// </summary>
internal record MenuItemState(MenuItem Element) : ElementState<MenuItem>(Element)
{
  public override void Restore()
  {
    // Deferred to Input priority so the reloaded item exists in the tree before it is reopened.
    Element.Dispatcher.BeginInvoke(DispatcherPriority.Input, () =>
    {
      // Only an open submenu is restored; a closed one is left in its default state.
      if (DpValues.TryGetValue(MenuItem.IsSubmenuOpenProperty, out var value) && value is bool b && b)
        Element.IsSubmenuOpen = true;

      // WasFocused flag exist than WPF natively report focus on new shown menu items.
      // That's why it is important to save and restore it.
      if (WasFocused)
        Keyboard.Focus(Element);
    });
  }
}
