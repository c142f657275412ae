using System.Xml.Linq;

namespace LanraRio.Wpf.XamlReloader.Parsing;

/// <summary>
/// Identifies a XAML type by local name and namespace, with no prefix, so equal references compare
/// equal whatever prefix the markup used.
/// </summary>
public record XamlTypeRef(string Name, XamlNamespace Namespace)
{
  /// <summary>
  /// Parses an <see cref="XName"/> into a <see cref="XamlTypeRef"/> by extracting the local name and namespace.
  /// </summary>
  /// <param name="name">The XML name to parse.</param>
  /// <returns>A new instance representing the type reference.</returns>
  internal static XamlTypeRef Parse(XName name)
  {
    return new XamlTypeRef(name.LocalName, XamlNamespace.From(name.Namespace));
  }
}
