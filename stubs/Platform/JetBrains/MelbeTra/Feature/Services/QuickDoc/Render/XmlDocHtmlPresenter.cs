// Stand-in for the vendor platform's XmlDocHtmlPresenter: renders the XML documentation of an element as HTML, each tag
// as a section that the section factory makes (the IDE's own presenter derives from it and is the component).
using System.Xml;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.UI.RichText;
using static JetBrains.MelbeTra.Feature.Services.QuickDoc.Render.XmlDocHtmlUtil;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  public class XmlDocHtmlPresenter
  {
    public XmlDocHtmlPresenter(ITheming theming, XmlDocSectionFactory factory)
    {
      Theming = theming;
      Factory = factory;
    }

    protected ITheming Theming { get; }
    protected XmlDocSectionFactory Factory { get; }

    /// <summary>The documentation id of the element that a link of a documentation page names (the part after the link's scheme, unescaped).</summary>
    public static string UriToXmlDocId(string uri)
    {
      var start = uri.IndexOf("://", System.StringComparison.Ordinal);
      return System.Uri.UnescapeDataString(start < 0 ? uri : uri.Substring(start + 3));
    }

    public RichTextBlock Run(XmlNode xmlDoc, IPsiModule module, DeclaredElementInstance element, PsiLanguageType language) =>
      new RichTextBlock(Run(xmlDoc, module, element, language, NavigationStyle.None, new CrefManager()).Text);

    public virtual RichText Run(XmlNode node, IPsiModule module, DeclaredElementInstance declaredElementInstance,
      PsiLanguageType languageType, NavigationStyle navigationStyle, CrefManager crefManager,
      string navigationId = "", ElementLinkCollector linkCollector = null, ITreeNode context = null)
    {
      var output = new RichText();
      new ConvertProcessor(node, module, declaredElementInstance, declaredElementInstance != null, languageType,
          crefManager, Factory, Theming, context)
        .AppendTextBody(new HTMLBuilder(), output, false, linkCollector);
      return output;
    }
  }
}
