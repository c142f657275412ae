// Stand-in for the vendor platform's comparer of the assembly explorer's nodes: folders first, then
// by the kind of node and by name, ignoring case.
using System;
using System.Collections.Generic;
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Nodes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Comparers
{
  [SolutionComponent]
  public class AssemblyExplorerComparerProvider : IAssemblyExplorerComparerProvider
  {
    public IComparer<object> GetComparer() => Comparer<object>.Create((a, b) =>
    {
      var kind = Kind(a).CompareTo(Kind(b));
      return kind != 0 ? kind : StringComparer.OrdinalIgnoreCase.Compare(a?.ToString(), b?.ToString());
    });

    private static int Kind(object node) => node switch
    {
      MetadataReferencesFolderNode => 0,
      MetadataNamespaceNode => 1,
      MetadataTypeNode => 2,
      _ => 3
    };
  }
}
