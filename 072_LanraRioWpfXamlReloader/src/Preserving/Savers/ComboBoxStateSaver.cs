/*
 * Claims ComboBox elements only, leaving all state capture and restore to the inherited selector
 * saver base.
 */
using JetBrains.Annotations;
using System.Windows;
using System.Windows.Controls;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class ComboBoxStateSaver : SelectorStateSaverBase
{
  public override bool CanHandle(DependencyObject element) => element is ComboBox;
}
