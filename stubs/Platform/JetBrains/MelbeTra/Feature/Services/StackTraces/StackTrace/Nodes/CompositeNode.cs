// Stand-in for the vendor platform's CompositeNode: the nodes of a parsed stack trace, in the order of the text.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes
{
  public class CompositeNode : StackTraceNode
  {
    private readonly List<StackTraceNode> myNodes = new List<StackTraceNode>();

    public CompositeNode(TextRange range) : base(range) { }

    public IReadOnlyList<StackTraceNode> Nodes => myNodes;

    public void Add(StackTraceNode node)
    {
      node.Parent = this;
      myNodes.Add(node);
    }

    public override void Accept(StackTraceVisitor visitor) => visitor.VisitCompositeNode(this);
  }
}
