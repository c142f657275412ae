// Stand-in for the vendor platform's IPersistentNode: a node of the assembly explorer that the user
// added (kept in the explorer's list), under its parent.
namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core
{
  public interface IPersistentNode
  {
    IExtendablePersistentNode Parent { get; }
  }
}
