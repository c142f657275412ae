// Stand-in for the vendor platform's RazorCodeContainer: a Razor code node that only holds other code nodes.
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Html.Tree;
using JetBrains.MelbeTra.Psi.Razor.Tree;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Razor.Impl.Tree
{
  public abstract class RazorCodeContainer : TreeElement, IRazorCode
  {
    protected RazorCodeContainer(NodeType nodeType) : base(nodeType, RazorLanguage.Instance) { }

    public abstract TResult AcceptVisitor<TContext, TResult>(HtmlTreeVisitor<TContext, TResult> visitor, TContext context);
  }
}
