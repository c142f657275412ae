// Stand-in for the vendor platform's GraphDiff: the elements a view of a graph gains and loses.
using System.Collections.Generic;
using JetBrains.Application.UI.Diagramming.API;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Graph
{
  public class GraphDiff
  {
    public List<IDiagramGraphElement> NewElements { get; } = new List<IDiagramGraphElement>();
    public List<IDiagramGraphElement> ElementsToRemove { get; } = new List<IDiagramGraphElement>();
  }
}
