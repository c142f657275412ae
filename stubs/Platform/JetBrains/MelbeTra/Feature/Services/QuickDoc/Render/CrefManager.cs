// Stand-in for the vendor platform's CrefManager: turns the references (cref) of a documentation into their text.
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Render.DeclaredElementToXmlDocCrefHtmlConverters;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  public class CrefManager
  {
    public virtual string GetText(string cref) => CrefTextConverter.ToText(cref);
  }
}
