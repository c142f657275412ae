/*
 * Captures both scroll offsets of a ScrollViewer at order 1700, with no dependency properties.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Windows.Controls;
using DependencyProperty = System.Windows.DependencyProperty;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class ScrollViewerStateSaver : StateSaver<ScrollViewer, ScrollViewerState>
{
  public ScrollViewerStateSaver()
    : base(e => new ScrollViewerState(e), new List<DependencyProperty>(), 0) { }


  public override int Order => 1700;


  public override ScrollViewerState Capture(ScrollViewer element)
  {
    var savedState = base.Capture(element);
    // A viewer at the origin with no base state is skipped. If either offset is non-zero, for
    // example vertical 120 and horizontal 0, both values are stored.
    if (savedState == null && element.VerticalOffset == 0 && element.HorizontalOffset == 0)
      return null;

    return (savedState ?? new ScrollViewerState(element)) with
    {
      VerticalOffset = element.VerticalOffset,
      HorizontalOffset = element.HorizontalOffset
    };
  }
}
