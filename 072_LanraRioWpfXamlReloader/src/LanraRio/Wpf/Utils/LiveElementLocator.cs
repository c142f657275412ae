/*
 * Finds the application's open windows and every FrameworkElement in their visual trees, reading
 * them on the UI thread through WpfDispatcher. If dispatching is impossible, the callback never
 * runs and both methods return empty results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace LanraRio.Wpf.Utils;

internal static class LiveElementLocator
{
  public static IReadOnlyList<Window> GetRootWindows()
  {
    var windows = Array.Empty<Window>();
    WpfDispatcher.InvokeOnMainThread(() => { windows = Application.Current.Windows.Cast<Window>().ToArray(); });
    return windows;
  }

  public static IReadOnlyList<FrameworkElement> GetAllVisualElements()
  {
    var elements = new List<FrameworkElement>();
    WpfDispatcher.InvokeOnMainThread(() =>
    {
      foreach (Window window in Application.Current.Windows)
      {
        elements.Add(window);
        // AddRange enumerates the lazy iterator inside the callback, so every VisualTreeHelper
        // call happens on the UI thread.
        elements.AddRange(GetVisualDescendants(window));
      }
    });

    return elements;
  }

  /// <summary>
  /// Depth-first, pre-order walk. A child that is not a FrameworkElement is left out of the output
  /// but is still descended into, so elements beneath a plain Visual are still found.
  /// </summary>
  private static IEnumerable<FrameworkElement> GetVisualDescendants(DependencyObject node)
  {
    int childCount = VisualTreeHelper.GetChildrenCount(node);
    for (int i = 0; i < childCount; i++)
    {
      var child = VisualTreeHelper.GetChild(node, i);
      if (child is FrameworkElement feChild)
        yield return feChild;

      foreach (var grandchild in GetVisualDescendants(child))
        yield return grandchild;
    }
  }
}
