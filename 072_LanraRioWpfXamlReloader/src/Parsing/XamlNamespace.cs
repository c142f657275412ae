#nullable enable

using System;
using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Parsing;

/* A namespace declaration or reference. */
public readonly record struct XamlNamespace(
    /* The namespace URI or CLR namespace. */
    string Namespace,
    /* The assembly name, if any. */
    string? Assembly) {
    private const string ClrPrefix = "clr-namespace:";
    private const string AssemblyKey = "assembly=";

    /* Extracts namespace and assembly from an <c>XNamespace</c>. */
    public static XamlNamespace From(XNamespace xmlNamespace) =>
        TryParse(xmlNamespace.NamespaceName) ?? new XamlNamespace(xmlNamespace.NamespaceName, null);

    /* Parses a <c>xmlns value</c> into a namespace, optionally with assembly. */
    public static XamlNamespace? TryParse(string? xamlNamespace) {
        // Only clr-namespace values are parsed; URI namespaces and null or empty input return null
        // so From falls back to the raw name.
        if (string.IsNullOrEmpty(xamlNamespace) || !xamlNamespace!.StartsWith(ClrPrefix, StringComparison.Ordinal))
            return null;

        string afterPrefix = xamlNamespace.Substring(ClrPrefix.Length);
        int sepIndex = afterPrefix.IndexOf(';');
        // With no semicolon, e.g. "clr-namespace:App.Views", the result is namespace "App.Views"
        // with a null assembly.
        if (sepIndex < 0)
            return new XamlNamespace(afterPrefix, null);

        string ns = afterPrefix.Substring(0, sepIndex);
        string rest = afterPrefix.Substring(sepIndex + 1).Trim();
        // Text after the semicolon that does not start with "assembly=" is dropped and the
        // assembly stays null.
        string? asm = rest.StartsWith(AssemblyKey, StringComparison.Ordinal) ? rest.Substring(AssemblyKey.Length) : null;

        return new XamlNamespace(ns, asm);
    }

    /* Converts this namespace back to XAML namespace string representation. */
    public override string ToString() => Assembly != null
        ? $"{ClrPrefix}{Namespace};assembly={Assembly}"
        : Namespace.Contains("://")
            ? Namespace
            : ClrPrefix + Namespace;

    /* Performs equality comparison considering null assembly matches any. */
    public bool Equals(XamlNamespace other) => Namespace == other.Namespace &&
                                               (Assembly == null || other.Assembly == null ||
                                                Assembly == other.Assembly);

    /* Hash code computed from the namespace only. */
    public override int GetHashCode() => Namespace.GetHashCode();
}
