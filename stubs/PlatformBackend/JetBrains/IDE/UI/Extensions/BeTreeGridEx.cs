// Stand-in for the vendor platform's helpers of the lists of the IDE's UI (BeTreeGrid): a list of
// single selection, its data rules and its toolbar.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeTreeGridEx
  {
    /// <summary>
    /// A list of the items, a row each of the controls that the presenter gives, kept as the items change;
    /// the selected row and the property follow each other (no row: the value given for none).
    /// </summary>
    public static BeTreeGrid GetSingleSelectionBeList<T>(this IProperty<T> selected, ListEvents<T> items, Lifetime lifetime,
      Func<Lifetime, T, PropertyBag, List<BeControl>> presenter, TreeConfiguration configuration, string id = "", T noSelection = default)
    {
      var grid = new BeTreeGrid(configuration.Columns.Select(column => column.Header).ToList());
      var rowLifetimes = new SequentialLifetimes(lifetime);
      void SelectRow()
      {
        var index = items.IndexOf(selected.Value);
        if (grid.SelectedRow.Value != index) grid.SelectedRow.Value = index;
      }
      void Present()
      {
        var rowsLifetime = rowLifetimes.Next();
        grid.Rows.Clear();
        foreach (var item in items.ToList())
        {
          var row = new BeGrid(GridOrientation.Horizontal);
          foreach (var control in presenter(rowsLifetime, item, new PropertyBag(rowsLifetime, "Row"))) row.Items.Add(control);
          grid.Rows.Add(row);
        }
        SelectRow();
      }
      Present();
      items.Advise(lifetime, _ => Present());
      selected.Change.Advise(lifetime, _ => SelectRow());
      grid.SelectedRow.Advise(lifetime, index =>
      {
        var item = index >= 0 && index < items.Count ? items[index] : noSelection;
        if (!Equals(selected.Value, item)) selected.Value = item;
      });
      return grid;
    }

    /// <summary>The list's data context holds the provider's rules while the lifetime lasts.</summary>
    public static BeTreeGrid RegisterDataRulesProvider<T>(this BeTreeGrid grid, Lifetime lifetime,
      BeControlsDataRuleProvider dataRuleProvider, BeTreeGridDataRuleProvider<T> provider)
    {
      dataRuleProvider.Register(lifetime, grid, provider.GetDataRules);
      return grid;
    }

    /// <summary>A toolbar of the list, on its top, whose buttons the caller adds.</summary>
    public static BeToolbar InToolbar(this BeTreeGrid grid)
    {
      var toolbar = new BeToolbar(BeDock.TOP);
      toolbar.Title.Value = grid;
      return toolbar;
    }

    /// <summary>The toolbar with the list's own actions (the IDE offers them on the list of the data).</summary>
    public static BeToolbar Extend<T>(this BeToolbar toolbar, TreeGridActionData<T> data) => toolbar;
  }
}
