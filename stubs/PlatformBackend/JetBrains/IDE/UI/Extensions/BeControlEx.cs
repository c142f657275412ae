// Stand-in for the vendor platform's helpers of the IDE's UI controls: the controls inside a
// control (the items of its grids, the rows of its lists, a toolbar's list and buttons, the labels and contents of its radio buttons, a dialog's content
// and buttons, at any depth) of a type.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeControlEx
  {
    public static IEnumerable<T> Descendants<T>(this BeControl control) where T : BeControl
    {
      var children = control switch
      {
        BeVerticalGrid grid => grid.Items.ToList(),
        BeGrid grid => grid.Items.ToList(),
        BeSpanGrid grid => grid.Items.ToList(),
        BeTreeGrid grid => grid.Rows.ToList(),
        BeToolbar toolbar => (toolbar.Title.HasValue && toolbar.Title.Value != null ? new[] { toolbar.Title.Value } : new BeControl[0]).Concat(toolbar.Items).ToList(),
        BeRadioGroup group => group.Labels.Concat(group.Contents).ToList(),
        BeDialog dialog => (dialog.Content.HasValue && dialog.Content.Value != null ? new[] { dialog.Content.Value } : new BeControl[0]).Concat(dialog.Buttons).ToList(),
        _ => new List<BeControl>()
      };
      foreach (var child in children)
      {
        if (child is T found) yield return found;
        foreach (var inner in child.Descendants<T>()) yield return inner;
      }
    }
  }
}
