// Stand-in for the vendor platform's NamespaceGroupNode: a namespace of a type-dependency diagram, with the types of it
// that the diagram shows.
using System.Collections.Generic;
using JetBrains.Application.UI.Diagramming.API;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl
{
  public class NamespaceGroupNode : IDiagramGroupNode
  {
    public NamespaceGroupNode(string qualifiedName, int level)
    {
      Name = qualifiedName;
      Level = level;
    }

    public string Name { get; }
    public bool IsValid => true;
    public int Level { get; }
    public ICollection<IDiagramGraphElement> NestedElements { get; } = new List<IDiagramGraphElement>();
  }
}
