/*
 * Captures MenuItem state through the dedicated MenuItemState built from each item.
 */
using System.Windows.Controls;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class MenuItemStateSaver() : StateSaver<MenuItem, MenuItemState>(e => new MenuItemState(e))
{
}
