/*
 * Captures Window state by building an ElementState from each window.
 */
using System.Windows;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class WindowStateSaver() : StateSaver<Window, ElementState>(e => new ElementState(e))
{
}
