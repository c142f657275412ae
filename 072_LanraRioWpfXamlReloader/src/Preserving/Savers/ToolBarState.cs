using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

// MelbeTra disable once CheckNamespace

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

internal record ToolBarState(ToolBar Element) : ElementState<ToolBar>(Element)
{
  public override void Restore()
  {
    // The base restore is not called here, so only the overflow state and focus are restored for a
    // toolbar.
    Element.Dispatcher.BeginInvoke(
      DispatcherPriority.Input, // input priority to make sure instance was updated with reloaded XAML
      () =>
        {
          // Overflow is reopened only if it was recorded as true; a recorded false or no entry
          // leaves the reloaded default.
          if (DpValues.TryGetValue(ToolBar.IsOverflowOpenProperty, out var boxedValue) && boxedValue is true)
          {
            Element.IsOverflowOpen = true;
          }

          // Focus is set after opening overflow so that it lands on the toolbar whatever opening
          // the overflow did.
          if (WasFocused)
          {
            Keyboard.Focus(Element); // note that WPF does this when ToolBar.IsOverflowOpen changes to true
          }
        }
    );
  }
}
