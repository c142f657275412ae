/*
 * Captures state for any RangeBase control by building an ElementState from each one.
 */
using System.Windows.Controls.Primitives;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class RangeBaseStateSaver() : StateSaver<RangeBase, ElementState>(e => new ElementState(e))
{
}
