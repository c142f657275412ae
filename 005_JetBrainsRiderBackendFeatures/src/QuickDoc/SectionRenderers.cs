/*
 * Stores a documentation section's body and turns it into HTML. The sections named "Summary" and
 * "Footer" become content divs, and any other section becomes a table row inside the table that
 * the renderer opens.
 */
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Render;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Render.DeclaredElementToXmlDocCrefHtmlConverters;
using JetBrains.UI.RichText;
using static JetBrains.MelbeTra.Feature.Services.QuickDoc.Render.XmlDocHtmlUtil;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  public class Section : IXmlDocSection
  {
    public Section(string name, bool collapsed)
    {
      Body = new RichText();
      Collapsed = collapsed;
      Name = name;
    }

    public RichText Body { get; }

    public string Name { get; }

    public virtual bool IsEmpty => Body.IsEmpty;

    public bool Collapsed { get; }

    public virtual RichText GetText(HTMLBuilder htmlBuilder)
    {
      // The name match is case-sensitive. For example, the name "Returns" produces a first cell
      // containing "Returns:" and a second cell containing the body.
      return Name switch
      {
        "Summary" => new RichText().Append("<div class='content'>").Append(Body)
          .Append("</div>"),
        "Footer" => new RichText().Append("<div class='content'>").Append(Body)
          .Append("</div>"),
        _ => new RichText().Append("<tr><td valign='top' class='section'><p>" + Name + ":</td><td valign='top'><p>")
          .Append(Body).Append("</td>")
      };
    }
  }

  /// <summary>
  /// Adds nothing to Section and renders the same way.
  /// </summary>
  public class TableSection : Section
  {
    public TableSection(string name, bool collapsed) : base(name, collapsed)
    {
    }
  }
}
