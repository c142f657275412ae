// Stand-in for the vendor platform's XmlTreeVisitor: visits the XML nodes by their kind, with a result; each kind's visit falls back to VisitNode.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Xml.Tree
{
  public abstract class XmlTreeVisitor<TContext, TResult>
  {
    public virtual TResult VisitNode(ITreeNode node, TContext context) => default;
    public virtual TResult Visit(IXmlTag node, TContext context) => VisitNode(node, context);
    public virtual TResult Visit(IXmlCommentNode node, TContext context) => VisitNode(node, context);
  }
}
