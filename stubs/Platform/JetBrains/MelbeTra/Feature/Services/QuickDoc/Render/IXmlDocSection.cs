// Stand-in for the vendor platform's IXmlDocSection: one section of a rendered XML documentation (summary, returns, parameters...).
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  public interface IXmlDocSection
  {
    string Name { get; }
    RichText Body { get; }
    bool IsEmpty { get; }
    RichText GetText(XmlDocHtmlUtil.HTMLBuilder htmlBuilder);
  }
}
