// Stand-in for the vendor platform's IAspRenderBlock (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Html.Tree;

namespace JetBrains.MelbeTra.Psi.Asp.Tree
{
  public interface IAspRenderBlock : IHtmlTreeNode
  {
  }
}
