// Stand-in for the vendor platform's ITypeElementNode: a type of a type-dependency diagram.
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph
{
  public interface ITypeElementNode : IDiagramGraphNode
  {
    ITypeElement TypeElement { get; }
    TypeElementNodeType NodeType { get; }
  }
}
