/*
 * Restores a Popup's IsOpen value and focuses its child, deferred to Loaded dispatcher priority;
 * base.Restore is not called here.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

internal record PopupState(Popup Element) : ElementState<Popup>(Element)
{
  public override void Restore()
  {
    Element.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
    {
      // IsOpen is set only if the base capture recorded it in DpValues.
      if (DpValues.TryGetValue(Popup.IsOpenProperty, out var dpValue))
        Element.IsOpen = (bool)dpValue;

      if (WasFocused)
      {
        if (Element.Child is { } child)
          Keyboard.Focus(child);
      }
    });
  }
}
