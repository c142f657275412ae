/*
 * Supplies the built-in dirty-tracking rules for text, toggle state, selection, range values and
 * expand state. Each rule pairs a dependency property with the routed events after which it counts
 * as changed. The rules for Selector and RangeBase compare the original source, so events bubbling
 * up from nested controls are ignored.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LanraRio.Wpf.XamlReloader.Preserving.Tracking;

[UsedImplicitly]
internal class DirtyRuleProvider : IDirtyRuleProvider
{
  public IEnumerable<IDirtyPropertyRule> Get()
  {
    // document
    yield return new DirtyPropertyRule<TextBox>(
      TextBox.TextProperty, [TextBoxBase.TextChangedEvent]);
    // With no original-source check, a TextChanged event bubbling up from a text box inside the
    // ComboBox marks the ComboBox's Text.
    yield return new DirtyPropertyRule<ComboBox>(
      ComboBox.TextProperty, [TextBoxBase.TextChangedEvent]);

    // state
    yield return new DirtyPropertyRule<ToggleButton>(
      ToggleButton.IsCheckedProperty, [ToggleButton.CheckedEvent, ToggleButton.UncheckedEvent]);

    // selection
    yield return new DirtyPropertyRule<Selector>(
      Selector.SelectedIndexProperty, [Selector.SelectionChangedEvent], CheckOriginalSource: true);
    yield return new DirtyPropertyRule<ListBoxItem>(
      ListBoxItem.IsSelectedProperty, [Selector.SelectedEvent, Selector.UnselectedEvent]);
    yield return new DirtyPropertyRule<TreeViewItem>(
      TreeViewItem.IsSelectedProperty, [TreeViewItem.SelectedEvent, TreeViewItem.UnselectedEvent]);

    // scrollbar
    yield return new DirtyPropertyRule<RangeBase>(
      RangeBase.ValueProperty, [RangeBase.ValueChangedEvent], CheckOriginalSource: true);

    // layout
    yield return new DirtyPropertyRule<Expander>(
      Expander.IsExpandedProperty, [Expander.ExpandedEvent, Expander.CollapsedEvent]);
    // This second TreeViewItem rule is kept because the tracker removes duplicates by property,
    // not by element type, and IsExpanded is a different property from IsSelected.
    yield return new DirtyPropertyRule<TreeViewItem>(
      TreeViewItem.IsExpandedProperty, [TreeViewItem.ExpandedEvent, TreeViewItem.CollapsedEvent]);
  }
}
