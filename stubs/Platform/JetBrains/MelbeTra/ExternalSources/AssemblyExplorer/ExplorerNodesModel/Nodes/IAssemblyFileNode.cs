// Stand-in for the vendor platform's IAssemblyFileNode: a node of the assembly explorer that is an assembly's file.
namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public interface IAssemblyFileNode
  {
  }
}
