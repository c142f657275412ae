/*
 * Turns the raw text of a markup extension, such as a {Binding ...} attribute value, into XAML
 * nodes for the object it describes. The text becomes the Tag attribute of a Border host that
 * declares the x namespace and the prefixes the text needs. The host is converted to nodes, and
 * only the object nodes under its Tag member are returned. One overload takes prefixes from an
 * owner element's ancestors, the other from explicit declarations.
 */
using System.Xaml;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Execution.Helpers;

internal static class MarkupHostBuilder {
  public static System.Xaml.XamlNodeList BuildObjectNodes(string rawMarkup, XElement ownerElement) {
    var host = BuildMarkupHost(rawMarkup, ownerElement);
    var hostNodes = host.ToXamlNodeList();

    return hostNodes.ExtractMemberObject("Tag");
  }

  public static System.Xaml.XamlNodeList BuildObjectNodes(string rawMarkup, XmlnsDeclaration[] xmlns) {
    var host = BuildMarkupHost(rawMarkup, xmlns);
    var hostNodes = host.ToXamlNodeList();

    return hostNodes.ExtractMemberObject("Tag");
  }

  private static XElement BuildMarkupHost(string rawMarkup, XElement ownerElement) {
    // The content of an attribute {…} is effectively an implicit nested element.
    // We dump it into a host and use XElement.ToXamlNodeList() so BAML/XAML can ingest it.
    // Preserve ancestor XML namespaces (xmlns:*) so prefixes inside rawMarkup still resolve.
    var host = new XElement(
      WpfTypes.Border,
      new XAttribute("Tag", rawMarkup),
      new XAttribute(XNamespace.Xmlns + "x", XamlNamespaces.Xaml2006Namespace.NamespaceName)
    );
    host.CopyAncestorNamespacesFrom(ownerElement);
    return host;
  }

  private static XElement BuildMarkupHost(string rawMarkup, XmlnsDeclaration[] xmlns) {
    var host = new XElement(
      WpfTypes.Border,
      new XAttribute("Tag", rawMarkup),
      new XAttribute(XNamespace.Xmlns + "x", XamlNamespaces.Xaml2006Namespace.NamespaceName)
    );
    foreach (var declaration in xmlns) {
      var attributeName = declaration.Prefix is null
                            ? (XName) "xmlns"
                            : XNamespace.Xmlns + declaration.Prefix;
      // Attributes already on the host win, so the fixed x declaration is never replaced and, for
      // a repeated prefix, the first declaration is kept.
      if (host.Attribute(attributeName) is null)
        host.SetAttributeValue(attributeName, declaration.NamespaceUri);
    }
    return host;
  }
}
