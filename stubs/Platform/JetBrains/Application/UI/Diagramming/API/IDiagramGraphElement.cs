// Stand-in for the vendor platform's IDiagramGraphElement: a node, edge or group of a diagram's graph.
namespace JetBrains.Application.UI.Diagramming.API
{
  public interface IDiagramGraphElement
  {
    string Name { get; }
    /// <summary>Whether the element still stands for something of the solution.</summary>
    bool IsValid { get; }
  }
}
