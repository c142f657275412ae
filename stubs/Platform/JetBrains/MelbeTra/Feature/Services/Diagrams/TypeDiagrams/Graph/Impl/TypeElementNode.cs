// Stand-in for the vendor platform's TypeElementNode: a type of a type-dependency diagram, with its edges.
using System.Collections.Generic;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl
{
  public class TypeElementNode : ITypeElementNode
  {
    public TypeElementNode(ITypeElement typeElement) => TypeElement = typeElement;

    public ITypeElement TypeElement { get; }
    public string Name => TypeElement.ShortName;
    public bool IsValid => TypeElement.IsValid();
    internal List<IDiagramGraphEdge> IncomingEdges { get; } = new List<IDiagramGraphEdge>();
    internal List<IDiagramGraphEdge> OutgoingEdges { get; } = new List<IDiagramGraphEdge>();
    public IEnumerable<IDiagramGraphEdge> Incoming => IncomingEdges;
    public IEnumerable<IDiagramGraphEdge> Outgoing => OutgoingEdges;

    public TypeElementNodeType NodeType => TypeElement switch
    {
      IClass => TypeElementNodeType.CLASS,
      IStruct => TypeElementNodeType.STRUCT,
      _ => TypeElementNodeType.UNKNOWN
    };
  }
}
