// Stand-in for the vendor platform's NodeTypeSet: a set of node types, asked by indexer.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree
{
  public class NodeTypeSet
  {
    private readonly HashSet<NodeType> myTypes;

    public NodeTypeSet(params NodeType[] types) { myTypes = new HashSet<NodeType>(types); }

    public bool this[NodeType type] => type != null && myTypes.Contains(type);
  public bool Contains(NodeType type) => this[type];
  }
}
