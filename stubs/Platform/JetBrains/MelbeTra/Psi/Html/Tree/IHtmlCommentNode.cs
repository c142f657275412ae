// Stand-in for the vendor platform's IHtmlCommentNode (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Html.Tree
{
  public interface IHtmlCommentNode : IHtmlTreeNode
  {
  }
}
