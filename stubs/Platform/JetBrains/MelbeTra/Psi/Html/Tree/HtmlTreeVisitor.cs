// Stand-in for the vendor platform's HtmlTreeVisitor: visits the HTML nodes (and the web languages' attribute containers) by their kind, with a result; each kind's visit falls back to VisitNode.
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Web.Tree;

namespace JetBrains.MelbeTra.Psi.Html.Tree
{
  public abstract class HtmlTreeVisitor<TContext, TResult>
  {
    public virtual TResult VisitNode(ITreeNode node, TContext context) => default;
    public virtual TResult VisitTag(IHtmlTag node, TContext context) => VisitNode(node, context);
    public virtual TResult VisitComment(IHtmlCommentNode node, TContext context) => VisitNode(node, context);
    public virtual TResult VisitWebAttributeContainer<TAttribute>(IWebAttributeContainer<TAttribute> node, TContext context) => VisitNode(node, context);
  }
}
