// Stand-in for the vendor platform's AspTreeVisitor: visits the ASP.NET nodes by their kind, with a result, and hands the HTML nodes to its base visitor.
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Web.Tree;

namespace JetBrains.MelbeTra.Psi.Asp.Tree
{
  public abstract class AspTreeVisitor<TContext, TResult> : HtmlTreeVisitor<TContext, TResult>
  {
    protected AspTreeVisitor(HtmlTreeVisitor<TContext, TResult> baseVisitor) { BaseVisitor = baseVisitor; }

    public HtmlTreeVisitor<TContext, TResult> BaseVisitor { get; }

    public override TResult VisitTag(IHtmlTag node, TContext context) => BaseVisitor.VisitTag(node, context);
    public override TResult VisitComment(IHtmlCommentNode node, TContext context) => BaseVisitor.VisitComment(node, context);
    public override TResult VisitWebAttributeContainer<TAttribute>(IWebAttributeContainer<TAttribute> node, TContext context) => BaseVisitor.VisitWebAttributeContainer(node, context);

    public virtual TResult VisitAspComment(IAspComment node, TContext context) => VisitNode(node, context);
    public virtual TResult VisitAspRenderBlock(IAspRenderBlock node, TContext context) => VisitNode(node, context);
    public virtual TResult VisitAspSubstitution(IAspSubstitution node, TContext context) => VisitNode(node, context);
  }
}
