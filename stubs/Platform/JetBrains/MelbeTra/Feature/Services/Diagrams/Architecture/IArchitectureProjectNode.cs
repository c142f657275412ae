// Stand-in for the vendor platform's IArchitectureProjectNode: a project on an architecture graph.
using JetBrains.Application.UI.Diagramming.API;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public interface IArchitectureProjectNode : IArchitectureGraphElement, IDiagramGraphNode
  {
  }
}
