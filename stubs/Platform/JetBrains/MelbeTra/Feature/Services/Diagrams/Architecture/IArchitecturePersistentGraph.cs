// Stand-in for the vendor platform's IArchitecturePersistentGraph: the whole architecture graph of a
// solution (or one read from a file), which views are cut from.
using System.Collections.Generic;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public interface IArchitecturePersistentGraph
  {
    ICollection<IDiagramGraphNode> Nodes { get; }
    ICollection<IDiagramGraphEdge> Edges { get; }
    /// <summary>The node of the project, null when the graph has none.</summary>
    IDiagramGraphElement TryGetGraphElement(IProject project);
    /// <summary>Binds the nodes to the solution's projects of their names.</summary>
    void BindToCurrentSolution(ISolution solution);
  }
}
