using System.Collections.Generic;
using DPA.Core.Model.Session;

namespace DPA.Core.Session.Impl.Stacktrace
{
  /// <summary>
  /// The call stacks of a session as a forest: each node is a frame under its caller's node, so a
  /// stack is known by its innermost node and stacks with a common start share their nodes.
  /// </summary>
  public class CallstackForest
  {
    private readonly List<(int Parent, RuntimeStackFrame Frame)> myNodes = new List<(int, RuntimeStackFrame)>();
    private readonly Dictionary<(int Parent, RuntimeStackFrame Frame), int> myIndex = new Dictionary<(int, RuntimeStackFrame), int>();

    /// <summary>A node of the forest; a parent of -1 is a root.</summary>
    public readonly struct NodeEntry
    {
      public static readonly IEqualityComparer<NodeEntry> NodeIndexComparer = new IndexComparer();

      public NodeEntry(int nodeIndex) => NodeIndex = nodeIndex;

      public int NodeIndex { get; }

      private sealed class IndexComparer : IEqualityComparer<NodeEntry>
      {
        public bool Equals(NodeEntry x, NodeEntry y) => x.NodeIndex == y.NodeIndex;
        public int GetHashCode(NodeEntry obj) => obj.NodeIndex;
      }
    }

    /// <summary>The node of the frame called from the parent node (null: a root), made once.</summary>
    public NodeEntry AddNode(NodeEntry? parent, RuntimeStackFrame frame)
    {
      lock (myNodes)
      {
        var key = (parent?.NodeIndex ?? -1, frame);
        if (!myIndex.TryGetValue(key, out var index))
        {
          index = myNodes.Count;
          myNodes.Add(key);
          myIndex.Add(key, index);
        }
        return new NodeEntry(index);
      }
    }

    /// <summary>The frames of the stack that ends in the node, innermost first.</summary>
    public RuntimeStackFrame[] GetFrames(NodeEntry leaf)
    {
      var frames = new List<RuntimeStackFrame>();
      lock (myNodes)
        for (var index = leaf.NodeIndex; index >= 0; index = myNodes[index].Parent)
          frames.Add(myNodes[index].Frame);
      return frames.ToArray();
    }
  }
}
