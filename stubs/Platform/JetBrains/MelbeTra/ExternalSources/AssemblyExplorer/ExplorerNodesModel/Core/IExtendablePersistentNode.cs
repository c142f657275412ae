// Stand-in for the vendor platform's IExtendablePersistentNode: a node of the assembly explorer's
// list that holds the nodes the user adds under it.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Core
{
  public interface IExtendablePersistentNode
  {
    AssemblyExplorerModel Model { get; }
    IReadOnlyList<IPersistentNode> Children { get; }
    IPersistentNode AddChild(Func<Lifetime, IPersistentNode> create);
    void RemoveChild(IPersistentNode child);
  }
}
