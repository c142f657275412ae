/*
 * Pairs ToggleButton controls and their subclasses with a factory that builds an ElementState for
 * each one.
 */
using System.Windows.Controls.Primitives;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;
 
[UsedImplicitly]
internal class ToggleButtonStateSaver() : StateSaver<ToggleButton, ElementState>(e => new ElementState(e))
{
}
