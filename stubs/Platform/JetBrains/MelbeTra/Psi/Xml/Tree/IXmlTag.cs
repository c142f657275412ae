// Stand-in for the vendor platform's IXmlTag (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Xml.Tree
{
  public interface IXmlTag : IXmlTreeNode
  {
    IXmlTagHeader Header { get; }
    IXmlTagFooter Footer { get; }

    /// <summary>The text between the tag's header and footer.</summary>
    string InnerText
    {
      get
      {
        var text = GetText();
        var start = Header.GetText().Length;
        var end = text.Length - (Footer?.GetText().Length ?? 0);
        return end > start ? text.Substring(start, end - start) : "";
      }
    }
  }
}
