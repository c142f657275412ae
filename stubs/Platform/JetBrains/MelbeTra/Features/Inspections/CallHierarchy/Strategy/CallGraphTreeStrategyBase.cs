// Stand-in for the vendor platform's CallGraphTreeStrategyBase: builds the tree of a call hierarchy
// from its root: the children of a node are the calls to (or from) its element that the code model
// finds; the code model's stand-in finds none.
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Strategy
{
  public abstract class CallGraphTreeStrategyBase
  {
    protected CallGraphTreeStrategyBase(CallHierarchyNode root) { Tree = new CallGraphTree(root); }

    public CallGraphTree Tree { get; }

    /// <summary>Finds the children of the node (their calls), and adds them to the tree.</summary>
    public void BuildOutgoing(CallHierarchyNode node, IProgressIndicator progress) => Tree.SetChildren(node, FindCalls(node, progress));

    protected abstract IEnumerable<CallHierarchyNode> FindCalls(CallHierarchyNode node, IProgressIndicator progress);
  }

  public sealed class CallGraphTree
  {
    private readonly Dictionary<CallHierarchyNode, List<CallHierarchyNode>> myChildren = new Dictionary<CallHierarchyNode, List<CallHierarchyNode>>();

    public CallGraphTree(CallHierarchyNode root) { RootNode = root; }

    public CallHierarchyNode RootNode { get; }

    public IReadOnlyList<CallHierarchyNode> GetChildren(CallHierarchyNode node)
    {
      lock (myChildren) return myChildren.TryGetValue(node, out var children) ? children : new List<CallHierarchyNode>();
    }

    internal void SetChildren(CallHierarchyNode node, IEnumerable<CallHierarchyNode> children)
    {
      lock (myChildren) myChildren[node] = new List<CallHierarchyNode>(children);
    }
  }
}
