/*
 * Holds the WPF presentation XML namespace that WpfTypes builds its element names from.
 */
using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Utils.Wpf;

internal static class WpfNamespaces
{
    public static readonly XNamespace WinFx2006 = XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml/presentation");
}
