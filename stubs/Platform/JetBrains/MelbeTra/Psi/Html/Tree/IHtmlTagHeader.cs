// Stand-in for the vendor platform's IHtmlTagHeader (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Html.Tree
{
  public interface IHtmlTagHeader : IHtmlTreeNode
  {
    ITokenNode TagNameToken { get; }
  }
}
