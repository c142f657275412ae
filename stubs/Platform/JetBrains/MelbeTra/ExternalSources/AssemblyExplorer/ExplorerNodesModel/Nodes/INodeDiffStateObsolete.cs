// Stand-in for the vendor platform's INodeDiffStateObsolete: a node of an assembly diff with how it
// compares between the old and the current assembly.
namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public interface INodeDiffStateObsolete
  {
    AssemblyDiffState DiffState { get; }
  }
}
