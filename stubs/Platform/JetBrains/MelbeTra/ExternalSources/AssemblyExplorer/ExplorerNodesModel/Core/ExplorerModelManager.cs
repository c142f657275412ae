// Stand-in for the vendor platform's ExplorerModelManager: the assembly explorer's model of the solution.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core
{
  [SolutionComponent]
  public class ExplorerModelManager
  {
    public ExplorerModelManager(Lifetime lifetime) { Model = new AssemblyExplorerModel(lifetime); }

    public AssemblyExplorerModel Model { get; }
  }
}
