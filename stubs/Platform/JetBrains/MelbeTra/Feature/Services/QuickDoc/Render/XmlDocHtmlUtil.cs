// Stand-in for the vendor platform's XmlDocHtmlUtil: the conversion of an XML documentation to HTML. Each tag becomes a
// section of the factory (the parameters and exceptions one section with an item each); the summary comes first, the
// other sections follow as the rows of a table.
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  public static class XmlDocHtmlUtil
  {
    public enum NavigationStyle
    {
      None
    }

    /// <summary>The state of one rendering (the plain stand-in keeps none).</summary>
    public class HTMLBuilder
    {
    }

    public class ConvertProcessor
    {
      private static readonly Dictionary<string, string> ourTitles = new Dictionary<string, string>
      {
        { "summary", "Summary" }, { "param", "Parameters" }, { "typeparam", "Type parameters" }, { "returns", "Returns" },
        { "value", "Value" }, { "exception", "Exceptions" }, { "permission", "Permissions" }, { "remarks", "Remarks" },
        { "example", "Example" }
      };

      private readonly XmlNode myNode;
      private readonly CrefManager myCrefManager;
      private readonly XmlDocSectionFactory myFactory;

      /// <summary>
      /// This stub ignores the module, element instance, contributor flag, language, theming and
      /// context, and keeps no rendering state in the builder, whereas the platform's converter
      /// uses them in its output.
      /// </summary>
      public ConvertProcessor(XmlNode node, IPsiModule module, DeclaredElementInstance declaredElementInstance, bool addContributorTypes,
        PsiLanguageType languageType, CrefManager crefManager, XmlDocSectionFactory factory, ITheming theming, ITreeNode context)
      {
        myNode = node;
        myCrefManager = crefManager;
        myFactory = factory;
      }

      public void AppendTextBody(HTMLBuilder builder, RichText output, bool summaryOnly, ElementLinkCollector linkCollector)
      {
        if (myNode == null) return;
        var sections = new List<IXmlDocSection>();
        var byTag = new Dictionary<string, IXmlDocSection>();
        foreach (XmlNode child in myNode.ChildNodes)
        {
          if (child.NodeType != XmlNodeType.Element || (summaryOnly && child.Name != "summary")) continue;
          if (!byTag.TryGetValue(child.Name, out var section))
          {
            var title = ourTitles.TryGetValue(child.Name, out var known) ? known : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(child.Name);
            byTag[child.Name] = section = myFactory.Create(child.Name, title, false);
            sections.Add(section);
          }
          var text = new RichText(Convert(child, linkCollector));
          if (section is IXmlDocSectionWithItems withItems)
          {
            var cref = child.Attributes?["cref"]?.Value;
            withItems.AddItem(cref != null ? myCrefManager.GetText(cref) : child.Attributes?["name"]?.Value ?? "", text, null);
          }
          else
            section.Body.Append(text);
        }

        var rows = new RichText();
        foreach (var section in sections)
          if (!section.IsEmpty)
            (section.Name == "Summary" ? output : rows).Append(section.GetText(builder));
        if (!rows.IsEmpty)
          output.Append("<table class='sections'>").Append(rows).Append("</table>");
      }

      private string Convert(XmlNode node, ElementLinkCollector linkCollector)
      {
        var html = new System.Text.StringBuilder();
        foreach (XmlNode child in node.ChildNodes)
        {
          if (child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.CDATA || child.NodeType == XmlNodeType.Whitespace)
          {
            html.Append(WebUtility.HtmlEncode(child.Value));
            continue;
          }
          if (child.NodeType != XmlNodeType.Element) continue;
          var cref = child.Attributes?["cref"]?.Value;
          var langword = child.Attributes?["langword"]?.Value;
          switch (child.Name)
          {
            case "see" or "seealso" when cref != null:
              var text = WebUtility.HtmlEncode(myCrefManager.GetText(cref));
              if (linkCollector == null) html.Append(text);
              else
              {
                linkCollector.Links.Add(cref);
                html.Append("<a href='").Append(WebUtility.HtmlEncode(cref)).Append("'>").Append(text).Append("</a>");
              }
              break;
            case "see" when langword != null:
              html.Append("<code>").Append(WebUtility.HtmlEncode(langword)).Append("</code>");
              break;
            case "paramref" or "typeparamref":
              html.Append("<code>").Append(WebUtility.HtmlEncode(child.Attributes?["name"]?.Value ?? "")).Append("</code>");
              break;
            case "c" or "code":
              html.Append("<code>").Append(Convert(child, linkCollector)).Append("</code>");
              break;
            case "para":
              html.Append("<p>").Append(Convert(child, linkCollector));
              break;
            default:
              html.Append(Convert(child, linkCollector));
              break;
          }
        }
        return html.ToString().Trim();
      }
    }
  }
}
