/*
 * Preserve walks the tree under the root and asks the first saver that accepts each element for a
 * state. It returns a scope, and disposing the scope restores each captured state whose element is
 * still alive.
 */
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils.Tree;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Preserving;

internal class StatePreserver(ICollection<IStateSaver> savers)
{
  [MustDisposeResource]
  public IDisposable Preserve(FrameworkElement root)
  {
    var captured = new List<ElementState>();
    ElementTreeWalker.Walk(root, null as object, (element, _) =>
    {
      // Savers are tried in collection order, and only the first match captures, even when it
      // returns null.
      var state = savers.FirstOrDefault(s => s.CanHandle(element))?.Capture(element);
      if (state != null)
        captured.Add(state);
      return null;
    });
    // before some of the elements will erase state on replace, we should preserve it
    return new RestoreScope(captured);
  }

  private readonly struct RestoreScope(ICollection<ElementState> states) : IDisposable
  {
    public void Dispose()
    {
      foreach (var state in states.Where(state => state.IsAlive))
        state.Restore();
    }
  }
}
