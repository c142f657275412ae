// Stand-in for the vendor platform's XmlDocHtmlPresenter: renders the XML documentation of an element as HTML: its summary and its other sections, each as a paragraph of its text.
using System.Net;
using System.Text;
using System.Xml;
using JetBrains.Application;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  [ShellComponent]
  public class XmlDocHtmlPresenter
  {
    /// <summary>The documentation id of the element that a link of a documentation page names (the part after the link's scheme, unescaped).</summary>
    public static string UriToXmlDocId(string uri)
    {
      var start = uri.IndexOf("://", System.StringComparison.Ordinal);
      return System.Uri.UnescapeDataString(start < 0 ? uri : uri.Substring(start + 3));
    }

    public virtual RichTextBlock Run(XmlNode xmlDoc, IPsiModule module, DeclaredElementInstance element, PsiLanguageType language)
    {
      var html = new StringBuilder();
      if (xmlDoc != null)
        foreach (XmlNode section in xmlDoc.ChildNodes)
          if (section.NodeType == XmlNodeType.Element && section.InnerText.Trim().Length > 0)
            html.Append("<p>").Append(WebUtility.HtmlEncode(section.InnerText.Trim())).Append("</p>");
      return new RichTextBlock(html.ToString());
    }
  }
}
