/*
 * Restores the multiple selection of a ListBox or DataGrid by clearing its selected-items list and
 * adding back each current item that matches any captured snapshot.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

internal record MultiSelectionState(Selector Element) : ElementState<Selector>(Element)
{
  public ItemSnapshot[] SelectedItems { get; init; }

  public override void Restore()
  {
    base.Restore();

    var selectedItems = TryGetSelectedItems(Element);
    // Other selectors have no selected-items list, so they keep whatever the base restore left.
    if (selectedItems == null)
      return;

    selectedItems.Clear();

    foreach (var item in Element.Items)
      if (SelectedItems.Any(snap => snap.Matches(item)))
        selectedItems.Add(item);
  }

  [CanBeNull]
  internal static IList TryGetSelectedItems(DependencyObject element)
  {
    return element switch
    {
      ListBox listBox => listBox.SelectedItems,
      DataGrid dataGrid => dataGrid.SelectedItems,
      _ => null,
    };
  }
}
