// Stand-in for the vendor platform's ITypesRelationEdge: a dependency of one type of a type-dependency diagram on another.
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph
{
  public interface ITypesRelationEdge : IDiagramGraphEdge
  {
    new ITypeElementNode Source { get; }
    new ITypeElementNode Target { get; }
    TypeElementsDependency Dependency { get; }
  }
}
