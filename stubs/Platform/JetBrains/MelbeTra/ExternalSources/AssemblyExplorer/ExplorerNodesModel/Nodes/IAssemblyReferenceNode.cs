// Stand-in for the vendor platform's IAssemblyReferenceNode: a node of the assembly explorer that is an assembly's reference to another.
namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public interface IAssemblyReferenceNode
  {
  }
}
