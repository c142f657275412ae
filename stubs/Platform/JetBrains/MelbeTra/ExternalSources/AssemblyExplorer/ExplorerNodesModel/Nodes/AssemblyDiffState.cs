// Stand-in for the vendor platform's AssemblyDiffState: how a node of an assembly diff compares
// between the old and the current assembly.
namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public enum AssemblyDiffState
  {
    Equal,
    Added,
    Removed,
    Modified
  }
}
