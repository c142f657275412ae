/*
 * Pairs Expander controls with a factory that builds an ElementState for each instance.
 */
using System.Windows.Controls;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class ExpanderStateSaver() : StateSaver<Expander, ElementState>(e => new ElementState(e))
{
}
