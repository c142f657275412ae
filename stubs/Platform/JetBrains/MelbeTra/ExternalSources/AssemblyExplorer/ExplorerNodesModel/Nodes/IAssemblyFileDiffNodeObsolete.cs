// Stand-in for the vendor platform's IAssemblyFileDiffNodeObsolete: the node of an assembly diff's two
// files: the current assembly's location and the old one's.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes
{
  public interface IAssemblyFileDiffNodeObsolete : IAssemblyFileNode
  {
    AssemblyLocation Location { get; }
    AssemblyLocation OldLocation { get; }
  }
}
