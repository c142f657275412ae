// Stand-in for the vendor platform's IAssemblyExplorerComparerProvider: the order of the nodes of the
// assembly explorer among their siblings.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Comparers
{
  public interface IAssemblyExplorerComparerProvider
  {
    IComparer<object> GetComparer();
  }
}
