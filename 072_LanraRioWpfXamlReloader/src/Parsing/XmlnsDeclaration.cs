using System.Xml.Linq;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Parsing;

public readonly record struct XmlnsDeclaration([CanBeNull] string Prefix, string NamespaceUri)
{
  /// <summary>
  /// Attempts to convert an <see cref="XAttribute"/> into an <see cref="XmlnsDeclaration"/>.
  /// This is typically used to parse and resolve XML namespace declarations (e.g., "xmlns:prefix") within a document.
  /// </summary>
  /// <param name="attr">The XML attribute to evaluate and convert.</param>
  /// <returns>
  /// An <see cref="XmlnsDeclaration"/> containing the extracted prefix and namespace URI if
  /// the given attribute represents an XML namespace declaration.
  /// </returns>
  internal static XmlnsDeclaration Parse(XAttribute attr)
  {
    // An attribute with no namespace, such as plain "xmlns", gives a null prefix for the default
    // namespace; otherwise the local name is the prefix, e.g. "local" from "xmlns:local".
    return new XmlnsDeclaration(
      attr.Name.Namespace == XNamespace.None ? null : attr.Name.LocalName,
      attr.Value);
  }
}
