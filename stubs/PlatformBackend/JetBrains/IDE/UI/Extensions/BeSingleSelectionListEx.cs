// Stand-in for the vendor platform's list of the IDE's UI with a toolbar: a grid of the list's items,
// a row each of the controls that the presenter gives it (the chosen item is the one whose row was
// last clicked), kept as the list changes, under the columns' header, with the toolbar's buttons below.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeSingleSelectionListEx
  {
    private static readonly ConditionalWeakTable<BeGrid, object> ourLists = new ConditionalWeakTable<BeGrid, object>();

    private sealed class ListOfItems<T>
    {
      public IProperty<T> Selected;
      public ListEvents<T> Items;
      public Lifetime Lifetime;
      public BeGrid Toolbar;
    }

    /// <summary>The list of the items, the selected one in the property; the columns are "name,size".</summary>
    public static BeGrid GetBeSingleSelectionListWithToolbar<T>(this IProperty<T> selected, ListEvents<T> items, Lifetime lifetime,
      Func<Lifetime, T, PropertyBag, List<BeControl>> presenter, IconHostBase iconHost, string[] columns, bool showHeader)
    {
      var header = new BeGrid(GridOrientation.Horizontal);
      if (showHeader)
        foreach (var column in columns) header.Items.Add(new BeLabel(column.Split(',')[0], true));
      var rows = new BeGrid(GridOrientation.Vertical);
      var rowLifetimes = new SequentialLifetimes(lifetime);
      void Present()
      {
        var rowsLifetime = rowLifetimes.Next();
        rows.Items.Clear();
        foreach (var item in items)
        {
          var row = new BeGrid(GridOrientation.Horizontal);
          foreach (var control in presenter(rowsLifetime, item, new PropertyBag(rowsLifetime, "Row"))) row.Items.Add(control);
          row.Items.Add(BeControls.GetLinkButton("Select", rowsLifetime, () => selected.Value = item));
          rows.Items.Add(row);
        }
      }
      Present();
      items.Advise(lifetime, _ => Present());
      var toolbar = new BeGrid(GridOrientation.Horizontal);
      var list = new BeGrid(GridOrientation.Vertical);
      list.Items.Add(header);
      list.Items.Add(rows);
      list.Items.Add(toolbar);
      ourLists.Add(list, new ListOfItems<T> { Selected = selected, Items = items, Lifetime = lifetime, Toolbar = toolbar });
      return list;
    }

    /// <summary>The list with a toolbar button that adds the item that the factory makes and chooses it.</summary>
    public static BeGrid AddButtonWithListAction<T>(this BeGrid list, BeListAddAction action, Func<Lifetime, T> createItem)
    {
      var state = (ListOfItems<T>)ourLists.GetValue(list, _ => throw new ArgumentException("Not a list of items", nameof(list)));
      state.Toolbar.Items.Add(BeControls.GetLinkButton(action.ToString(), state.Lifetime, () =>
      {
        var item = createItem(state.Lifetime);
        state.Items.Add(item);
        state.Selected.Value = item;
      }));
      return list;
    }

    /// <summary>The list with a toolbar button that removes the chosen item.</summary>
    public static BeGrid AddButtonWithListAction<T>(this BeGrid list, BeListAction action)
    {
      var state = (ListOfItems<T>)ourLists.GetValue(list, _ => throw new ArgumentException("Not a list of items", nameof(list)));
      state.Toolbar.Items.Add(BeControls.GetLinkButton(action.ToString(), state.Lifetime, () =>
      {
        if (state.Items.Contains(state.Selected.Value)) state.Items.Remove(state.Selected.Value);
      }));
      return list;
    }
  }
}
