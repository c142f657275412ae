/*
 * The XAML language namespace used by the x:Name and x:Class attributes.
 */
using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Utils.Xaml;

internal static class XamlNamespaces
{
    public static readonly XNamespace Xaml2006Namespace = "http://schemas.microsoft.com/winfx/2006/xaml";
}
