// Stand-in for the vendor platform's IHtmlTreeNode (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Html.Tree
{
  public interface IHtmlTreeNode : ITreeNode
  {
    TResult AcceptVisitor<TContext, TResult>(HtmlTreeVisitor<TContext, TResult> visitor, TContext context);
  }
}
