// Stand-in for the vendor platform's StackTraceVisitor: visits the nodes of a parsed stack trace;
// by default it goes through a composite node's nodes and leaves the rest.
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace
{
  public abstract class StackTraceVisitor
  {
    public virtual void VisitCompositeNode(CompositeNode node)
    {
      foreach (var child in node.Nodes) child.Accept(this);
    }

    public virtual void VisitResolvedNode(IdentifierNode node) { }
    public virtual void VisitUnresolvedNode(IdentifierNode node) { }
    public virtual void VisitResolvedPath(PathNode node) { }
    public virtual void VisitText(TextNode node) { }
    public virtual void VisitParameter(ParameterNode node) { }
  }
}
