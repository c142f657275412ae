// Stand-in for the vendor platform's IAssemblyExplorerDescriptor: the tree of an assembly explorer.
using System;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Content
{
  public interface IAssemblyExplorerDescriptor
  {
    event EventHandler UpdateRequested;
    void RequestFullUpdate();
  }
}
