/*
 * Restores a ScrollViewer's vertical and horizontal offsets after the base restore.
 */
using System.Windows.Controls;
using System.Windows.Threading;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

internal record ScrollViewerState(ScrollViewer Element) : ElementState<ScrollViewer>(Element)
{
  public double VerticalOffset { get; init; }
  public double HorizontalOffset { get; init; }
  public override void Restore()
  {
    base.Restore();

    // Scrolling is deferred to Loaded priority and is applied in a single queued callback,
    // vertical first.
    Element.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
    {
      Element.ScrollToVerticalOffset(VerticalOffset);
      Element.ScrollToHorizontalOffset(HorizontalOffset);
    });
  }
}
