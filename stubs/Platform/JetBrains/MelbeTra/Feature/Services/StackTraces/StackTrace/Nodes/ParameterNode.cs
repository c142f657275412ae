// Stand-in for the vendor platform's ParameterNode: a parameter of a method in a stack trace, its type and name.
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes
{
  public class ParameterNode : StackTraceNode
  {
    public ParameterNode(TextRange range, IdentifierNode type, string name) : base(range)
    {
      Type = type;
      Name = name;
      type.Parent = this;
    }

    public IdentifierNode Type { get; }
    public string Name { get; }

    public override void Accept(StackTraceVisitor visitor) => visitor.VisitParameter(this);
  }
}
