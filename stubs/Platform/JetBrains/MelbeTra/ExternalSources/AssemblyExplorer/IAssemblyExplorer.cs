// Stand-in for the vendor platform's IAssemblyExplorer: an opened assembly explorer and the descriptor of its tree.
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer
{
  public interface IAssemblyExplorer
  {
    IAssemblyExplorerDescriptor Descriptor { get; }
  }
}
