// Stand-in for the vendor platform's CompiledElementXmlDocLinkAppender: the base of the product's appender
// of external documentation links (its logic is the product's own appender of
// ...Backend.Features.QuickDoc.XmlDocLink); this base holds the description presenter and adds no link.
using System.Xml;
using JetBrains.MelbeTra.Feature.Services.Descriptions;
using JetBrains.MelbeTra.Psi.Impl.Reflection2;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.XmlDocLink
{
  public class CompiledElementXmlDocLinkAppender : IXmlDocLinkAppender
  {
    public CompiledElementXmlDocLinkAppender(DeclaredElementDescriptionPresenter presenter) => Presenter = presenter;

    protected DeclaredElementDescriptionPresenter Presenter { get; }

    public virtual void AppendExternalDocumentationLink(CompiledElementBase element, XmlNode externalDocNode)
    {
    }
  }
}
