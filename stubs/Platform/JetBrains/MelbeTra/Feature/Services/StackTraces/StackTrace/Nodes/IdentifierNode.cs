// Stand-in for the vendor platform's IdentifierNode: a name of a stack trace (a namespace, type or
// method), with its qualifier, type arguments and parameters; Range is the name itself, RangeOfArea
// the whole qualified name with what follows it.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes.Resolve;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes
{
  public class IdentifierNode : StackTraceNode
  {
    public IdentifierNode(TextRange range, string name, IdentifierNode qualifier) : base(range)
    {
      Name = name;
      Qualifier = qualifier;
      if (qualifier != null) qualifier.Parent = this;
      RangeOfArea = qualifier == null ? range : new TextRange(qualifier.RangeOfArea.StartOffset, range.EndOffset);
    }

    public string Name { get; }
    public IdentifierNode Qualifier { get; }
    public List<IdentifierNode> TypeParameters { get; } = new List<IdentifierNode>();
    public List<StackTraceNode> ClrNotations { get; } = new List<StackTraceNode>();
    public List<ParameterNode> ParameterList { get; internal set; }
    public bool ParameterListExists => ParameterList != null;
    public TextRange RangeOfArea { get; internal set; }
    public ResolveState ResolveState { get; internal set; } = ResolveState.Unresolved;

    /// <summary>The name with its qualifiers, as the stack trace writes it.</summary>
    public string QualifiedName => Qualifier == null ? Name : Qualifier.QualifiedName + "." + Name;

    public override void Accept(StackTraceVisitor visitor)
    {
      if (ResolveState.State == NodeState.Unresolved) visitor.VisitUnresolvedNode(this);
      else visitor.VisitResolvedNode(this);
    }
  }
}
