/*
 * Reselects the captured item in a rebuilt Selector by index and restores keyboard focus, deferred
 * to Loaded dispatcher priority; base.Restore is not called.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

internal record SelectorState(Selector Element) : ElementState<Selector>(Element)
{
  public ItemSnapshot SelectedItem { get; init; }

  public override void Restore()
  {
    Element.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
    {
      if (SelectedItem != null)
      {
        // The first matching item wins. If none matches, the current selection is left unchanged.
        for (var i = 0; i < Element.Items.Count; i++)
        {
          if (SelectedItem.Matches(Element.Items[i]))
          {
            // fix index if the selected index stayed the same, but item is another one
            if (Element.SelectedIndex == i)
              Element.SelectedIndex = -1;

            Element.SelectedIndex = i;
            break;
          }
        }
      }

      // Focus is restored even when no item was matched.
      if (WasFocused)
        Keyboard.Focus(Element);
    });
  }
}
