// Stand-in for the vendor platform's IRazorStatement (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Html.Tree;

namespace JetBrains.MelbeTra.Psi.Razor.Tree
{
  public interface IRazorStatement : IHtmlTreeNode
  {
  }
}
