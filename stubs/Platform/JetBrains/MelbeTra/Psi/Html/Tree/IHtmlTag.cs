// Stand-in for the vendor platform's IHtmlTag (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Html.Tree
{
  public interface IHtmlTag : IHtmlTreeNode
  {
    IHtmlTagHeader Header { get; }
    IHtmlTagFooter Footer { get; }
    System.Collections.Generic.IEnumerable<IHtmlAttribute> Attributes { get; }
  }
}
