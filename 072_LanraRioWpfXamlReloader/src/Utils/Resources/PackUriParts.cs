using System;

namespace LanraRio.Wpf.XamlReloader.Utils.Resources;

/// <summary>
/// The pieces of WPF's pack URIs for resources of the application's assemblies, e.g.
/// "pack://application:,,,/MyLib;component/Themes/Generic.xaml".
/// </summary>
internal static class PackUriParts
{
    public const string ApplicationAuthority = "pack://application:,,,";
    public const string ComponentSegment = ";component";

    /// <summary>
    /// The base WPF resolves relative resource URIs against when nothing gives a better one.
    /// </summary>
    public static readonly Uri BaseUri = new(ApplicationAuthority + "/");
}
