/*
 * Restores a TextBox's saved selection after the base restore, trimming the saved range to fit the
 * text the TextBox has after reloading.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

internal record TextBoxState(TextBox Element) : ElementState<TextBox>(Element)
{
  public int SelectionStart { get; init; }

  public int SelectionLength { get; init; }

  public override void Restore()
  {
    base.Restore();
    Element.Dispatcher.BeginInvoke(
      DispatcherPriority.Input, // input priority to make sure instance was updated with reloaded XAML
      () =>
        {
          var textLength = Math.Max(0, Element.Text.Length);
          // Example: with a saved start of 8 and length of 5 and 10 characters of text, the start
          // stays 8 and the length becomes min(5, 2) = 2.
          var selectionStart = Math.Min(SelectionStart, textLength);
          var selectionLength = Math.Min(SelectionLength, textLength - selectionStart);
          Element.Select(selectionStart, selectionLength);
        }
    );
  }
}
