// Stand-in for the vendor platform's element of an architecture graph: what of the project model it stands for.
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public interface IArchitectureGraphElement : IDiagramGraphElement
  {
    IProjectModelElement GetProjectModelElement(ISolution solution);
  }
}
