// Stand-in for the vendor platform's edge of a type-dependency diagram: a dependency between the types of two nodes,
// named by the member it goes through.
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl
{
  public class TypesRelationEdge : ITypesRelationEdge
  {
    public TypesRelationEdge(ITypeElementNode source, ITypeElementNode target, TypeElementsDependency dependency)
    {
      Source = source;
      Target = target;
      Dependency = dependency;
    }

    public ITypeElementNode Source { get; }
    public ITypeElementNode Target { get; }
    IDiagramGraphNode IDiagramGraphEdge.Source => Source;
    IDiagramGraphNode IDiagramGraphEdge.Target => Target;
    public TypeElementsDependency Dependency { get; }
    public string Name => Dependency.SourceDeclaredElement?.ShortName;
    public bool IsValid => Source.IsValid && Target.IsValid;
  }
}
