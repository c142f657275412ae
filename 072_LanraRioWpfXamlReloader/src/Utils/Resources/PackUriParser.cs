using System;
using System.Reflection;
using JetBrains.Annotations;

#nullable enable
namespace LanraRio.Wpf.XamlReloader.Utils.Resources;

/// <summary>
/// Where a resource lives: the short name of its assembly and its path inside that assembly's
/// project, with forward slashes and no leading slash.
/// </summary>
internal record PackUriLocation(string AssemblyName, string RelativePath);

internal static class PackUriParser
{
    /// <summary>
    /// Accepts absolute pack URIs of the application authority and the relative forms WPF accepts
    /// for them ("/MyLib;component/X.xaml", "/X.xaml"). A path without ";component" belongs to the
    /// application's own assembly. Returns null for anything else, such as site-of-origin or file
    /// URIs.
    /// </summary>
    [CanBeNull]
    public static PackUriLocation? TryParse(string? uri)
    {
        if (string.IsNullOrWhiteSpace(uri))
            return null;

        var path = uri!.Trim();
        if (path.StartsWith(PackUriParts.ApplicationAuthority, StringComparison.OrdinalIgnoreCase))
            path = path.Substring(PackUriParts.ApplicationAuthority.Length);
        else if (path.Contains("://"))
            return null;

        path = Uri.UnescapeDataString(path).TrimStart('/');
        if (path.Length == 0)
            return null;

        var firstSegmentEnd = path.IndexOf('/');
        var firstSegment = firstSegmentEnd < 0 ? path : path.Substring(0, firstSegmentEnd);
        if (!firstSegment.EndsWith(PackUriParts.ComponentSegment, StringComparison.OrdinalIgnoreCase))
            return Assembly.GetEntryAssembly()?.GetName().Name is { } entryAssemblyName
                ? new PackUriLocation(entryAssemblyName, path)
                : null;

        // "MyLib;v1.0.0.0;component" and "MyLib;PublicKeyToken;component" name the assembly first.
        var assemblyName = firstSegment.Substring(0, firstSegment.IndexOf(';'));
        if (assemblyName.Length == 0 || firstSegmentEnd < 0)
            return null;

        return new PackUriLocation(assemblyName, path.Substring(firstSegmentEnd + 1));
    }
}
