// Stand-in for the vendor platform's TextNode: text of a stack trace that is neither a name nor a path.
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes
{
  public class TextNode : StackTraceNode
  {
    public TextNode(TextRange range) : base(range) { }

    public override void Accept(StackTraceVisitor visitor) => visitor.VisitText(this);
  }
}
