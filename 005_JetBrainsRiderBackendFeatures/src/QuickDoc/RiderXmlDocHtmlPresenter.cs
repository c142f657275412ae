/*
 * Renders an XML doc node as a complete HTML page with an empty head. It passes the node, module,
 * element, language and cref manager to ConvertProcessor, which writes the body between the
 * opening and closing tags.
 */
using System.Xml;
using JetBrains.Application;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Render;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.UI.RichText;
using static JetBrains.MelbeTra.Feature.Services.QuickDoc.Render.XmlDocHtmlUtil;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  [ShellComponent]
  public class RiderXmlDocHtmlPresenter : XmlDocHtmlPresenter
  {
    public RiderXmlDocHtmlPresenter(ITheming theming, XmlDocSectionFactory factory)
      : base(theming, factory)
    {
    }
    
    public override RichText Run(XmlNode node,
      IPsiModule module, DeclaredElementInstance declaredElementInstance,
      PsiLanguageType languageType,
      NavigationStyle navigationStyle, CrefManager crefManager,
      string navigationId = "", ElementLinkCollector linkCollector = null, ITreeNode context = null)
    {
      // Contributor types are added only when a declared element instance is given.
      var addContributorTypes = declaredElementInstance != null;
      var output = new RichText();
      output.Append("<html><head></head><body>");
      new ConvertProcessor(node, module, declaredElementInstance, addContributorTypes, languageType,
          crefManager, Factory, Theming, context)
        .AppendTextBody(new HTMLBuilder(), output, false, linkCollector);
      output.Append("</body></html>");
      return output;
    }
  }
}
