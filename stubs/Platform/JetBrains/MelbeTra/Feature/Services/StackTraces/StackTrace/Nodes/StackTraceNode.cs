// Stand-in for the vendor platform's StackTraceNode: a piece of a parsed stack trace, with its range in the text.
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes
{
  public abstract class StackTraceNode
  {
    protected StackTraceNode(TextRange range) { Range = range; }

    public TextRange Range { get; protected internal set; }
    public StackTraceNode Parent { get; internal set; }
    public abstract void Accept(StackTraceVisitor visitor);
  }
}
