// Stand-in for the vendor platform's IArchitectureGraphManager: builds a solution's architecture
// graph and the views of it.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public interface IArchitectureGraphManager
  {
    IArchitecturePersistentGraph BuildFromSolution(ISolution solution);
    IArcitectureViewGraph GetViewModel(IArchitecturePersistentGraph persistentGraph, GraphInputSettings settings);
  }
}
