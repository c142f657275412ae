// Stand-in for the vendor platform's ArchitectureGraphElementBase: an element of an architecture graph.
using JetBrains.Application.UI.Diagramming;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public abstract class ArchitectureGraphElementBase : IArchitectureGraphElement
  {
    public abstract string Name { get; }
    public abstract bool IsValid { get; }
    /// <summary>How the element differs from a saved graph it is compared with.</summary>
    public ElementKind Kind { get; set; }
    public abstract IProjectModelElement GetProjectModelElement(ISolution solution);
  }
}
