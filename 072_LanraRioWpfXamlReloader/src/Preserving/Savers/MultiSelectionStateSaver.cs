/*
 * Captures the selection of list boxes and data grids that allow more than one selected item. It
 * combines the base saver's focus state with a snapshot of each selected item.
 */
using JetBrains.Annotations;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class MultiSelectionStateSaver()
  : StateSaver<Selector, MultiSelectionState>(e => new MultiSelectionState(e), [])
{
  public override int Order => 500;

  public override bool CanHandle(DependencyObject element)
  {
    // A ListBox in Multiple or Extended mode qualifies, but a DataGrid qualifies only in Extended
    // mode.
    return element is ListBox { SelectionMode: not SelectionMode.Single }
           or DataGrid { SelectionMode: DataGridSelectionMode.Extended };
  }

  public override MultiSelectionState? Capture(Selector element)
  {
    var searchState = base.Capture(element);
    var items = MultiSelectionState.TryGetSelectedItems(element);

    // The element is skipped only when it is unfocused and nothing is selected; an element that is
    // focused but has no selection still gets an empty snapshot array.
    if (searchState == null)
      if (items == null || items.Count == 0)
        return null;

    var snapshots = items?.Cast<object>().Select(ItemSnapshot.Create).ToArray() ?? [];

    return (searchState ?? new MultiSelectionState(element)) with { SelectedItems = snapshots };
  }
}
