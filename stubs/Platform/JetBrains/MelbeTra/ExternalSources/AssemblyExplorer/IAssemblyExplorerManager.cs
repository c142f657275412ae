// Stand-in for the vendor platform's IAssemblyExplorerManager: the assemblies that the IDE's
// assembly explorer shows.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer
{
  public interface IAssemblyExplorerManager
  {
    void AddItemsByPath(IEnumerable<FileSystemPath> paths);
  }
}
