// Stand-in for the vendor platform's IXmlDocLinkAppender: adds the link to a compiled element's external
// documentation to its XML documentation.
using System.Xml;
using JetBrains.MelbeTra.Psi.Impl.Reflection2;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public interface IXmlDocLinkAppender
  {
    void AppendExternalDocumentationLink(CompiledElementBase element, XmlNode externalDocNode);
  }
}
