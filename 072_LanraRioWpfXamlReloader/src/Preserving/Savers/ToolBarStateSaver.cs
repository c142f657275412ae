/*
 * Captures ToolBar state through the dedicated ToolBarState built from each toolbar.
 */
using System.Windows.Controls;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class ToolBarStateSaver() : StateSaver<ToolBar, ToolBarState>(e => new ToolBarState(e))
{
}
