/*
 * Pairs TreeViewItem controls with a factory that builds an ElementState for each instance.
 */
using System.Windows.Controls;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class TreeViewItemStateSaver() : StateSaver<TreeViewItem, ElementState>(e => new ElementState(e))
{
}
