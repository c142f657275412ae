// Stand-in for the vendor platform's list controls: a list of items as a grid of the configuration's
// columns, a row of headers and a row of controls for each item.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeListEx
  {
    /// <summary>The factory makes the controls of an item's row, under the row's lifetime, from the item and its index.</summary>
    public static BeControl GetBeList<T>(this IList<T> items, Lifetime lifetime, Func<Lifetime, T, int, BeControl[]> rowFactory, TreeConfiguration configuration)
    {
      var grid = BeControls.GetSpanGrid(string.Join(",", configuration.Columns.Select(_ => "*")));
      grid.AddColumnElementsToNewRow(BeSizingType.Fit, false, configuration.Columns.Select(column => column.Header.GetBeLabel()).ToArray());
      for (var index = 0; index < items.Count; index++)
        grid.AddColumnElementsToNewRow(BeSizingType.Fit, false, rowFactory(lifetime, items[index], index));
      return grid;
    }
  }
}
