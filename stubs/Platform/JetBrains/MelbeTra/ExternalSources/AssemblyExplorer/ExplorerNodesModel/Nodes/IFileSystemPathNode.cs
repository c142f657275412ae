// Stand-in for the vendor platform's IFileSystemPathNode: a node of the assembly explorer that stands for a file.
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public interface IFileSystemPathNode
  {
    FileSystemPath Path { get; }
  }
}
