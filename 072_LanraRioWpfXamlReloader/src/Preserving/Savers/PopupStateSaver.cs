/*
 * Pairs Popup elements with a factory that builds a PopupState for each instance.
 */
using System.Windows.Controls.Primitives;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class PopupStateSaver() : StateSaver<Popup, PopupState>(e => new PopupState(e))
{
}
