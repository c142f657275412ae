// Stand-in for the vendor platform's TreeNodeEnumerable: the nodes of one kind among a node's children.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public class TreeNodeEnumerable<T> : IEnumerable<T> where T : ITreeNode
  {
    private readonly IEnumerable<T> myNodes;

    public TreeNodeEnumerable(IEnumerable<T> nodes) { myNodes = nodes; }

    public bool IsEmpty() => !myNodes.Any();
    public IEnumerable<T> ToEnumerable() => myNodes;
    public IEnumerator<T> GetEnumerator() => myNodes.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
