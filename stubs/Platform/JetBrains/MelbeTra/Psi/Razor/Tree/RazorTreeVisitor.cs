// Stand-in for the vendor platform's RazorTreeVisitor: visits the Razor nodes by their kind, with a result, and hands the HTML nodes to its base visitor.
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Web.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Razor.Tree
{
  public abstract class RazorTreeVisitor<TContext, TResult> : HtmlTreeVisitor<TContext, TResult>
  {
    protected RazorTreeVisitor(HtmlTreeVisitor<TContext, TResult> baseVisitor) { BaseVisitor = baseVisitor; }

    public HtmlTreeVisitor<TContext, TResult> BaseVisitor { get; }

    public override TResult VisitTag(IHtmlTag node, TContext context) => BaseVisitor.VisitTag(node, context);
    public override TResult VisitComment(IHtmlCommentNode node, TContext context) => BaseVisitor.VisitComment(node, context);
    public override TResult VisitWebAttributeContainer<TAttribute>(IWebAttributeContainer<TAttribute> node, TContext context) => BaseVisitor.VisitWebAttributeContainer(node, context);

    public virtual TResult VisitRazorStatement(IRazorStatement node, TContext context) => VisitNode(node, context);
    public virtual TResult VisitRazorComment(IRazorComment node, TContext context) => VisitNode(node, context);
    public virtual TResult VisitRazorNamespaceImport(IRazorNamespaceImport node, TContext context) => VisitNode(node, context);
    public virtual TResult VisitRazorCode(IRazorCode node, TContext context) => VisitNode(node, context);
  }
}
