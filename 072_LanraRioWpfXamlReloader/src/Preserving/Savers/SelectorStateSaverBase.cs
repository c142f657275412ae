/*
 * Shared capture logic for Selector savers: it keeps the base state if there is one and adds a
 * snapshot of the selected item. Constructor arguments pass straight to StateSaver.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Windows.Controls.Primitives;
using DependencyProperty = System.Windows.DependencyProperty;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

internal abstract class SelectorStateSaverBase : StateSaver<Selector, SelectorState>
{
  protected SelectorStateSaverBase(
    System.Func<Selector, SelectorState> stateFactory = null,
    ICollection<DependencyProperty> dependencyProperties = null,
    int order = 0)
    : base(stateFactory, dependencyProperties, order) { }


  public override SelectorState Capture(Selector element)
  {
    var savedState = base.Capture(element);
    // A selector with nothing selected and no base state produces no record.
    if (savedState == null && element.SelectedItem == null)
      return null;

    return (savedState ?? new SelectorState(element)) with
    {
      SelectedItem = element.SelectedItem != null ? ItemSnapshot.Create(element.SelectedItem) : null
    };
  }
}
