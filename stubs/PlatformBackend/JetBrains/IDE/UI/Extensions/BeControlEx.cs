// Stand-in for the vendor platform's helpers of the IDE's UI controls: the controls inside a
// control (the items of its grids, at any depth) of a type.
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
