/*
 * Registers the general Selector saver at order 600. It produces SelectorState records and
 * captures no extra dependency properties; selection capture comes from SelectorStateSaverBase.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Windows.Controls.Primitives;
using DependencyProperty = System.Windows.DependencyProperty;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class SelectorStateSaver : SelectorStateSaverBase
{
  public SelectorStateSaver()
    : base(e => new SelectorState(e), new List<DependencyProperty>(), order: 600) { }
}
