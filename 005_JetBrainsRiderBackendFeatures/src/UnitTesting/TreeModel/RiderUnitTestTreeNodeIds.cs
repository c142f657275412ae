using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;

namespace JetBrains.Rider.Backend.Features.UnitTesting.TreeModel
{
  /// <summary>
  /// The ids under which a tree host sends the nodes of a unit-test tree to the frontend: a node
  /// keeps its id while it stays in the tree, and ids are not reused.
  /// </summary>
  public class RiderUnitTestTreeNodeIds
  {
    private readonly Dictionary<IUnitTestTreeNode, int> myIds = new Dictionary<IUnitTestTreeNode, int>();
    private readonly Dictionary<int, IUnitTestTreeNode> myNodes = new Dictionary<int, IUnitTestTreeNode>();
    private int myNextId;

    public RiderUnitTestTreeNodeIds(int firstId)
    {
      myNextId = firstId;
    }

    public int GetOrCreate([NotNull] IUnitTestTreeNode node)
    {
      lock (myIds)
      {
        if (myIds.TryGetValue(node, out var id))
          return id;
        id = myNextId++;
        myIds[node] = id;
        myNodes[id] = node;
        return id;
      }
    }

    /// <summary>0 for a node that has no id.</summary>
    public int TryGet([CanBeNull] IUnitTestTreeNode node)
    {
      lock (myIds)
        return node != null && myIds.TryGetValue(node, out var id) ? id : 0;
    }

    [CanBeNull]
    public IUnitTestTreeNode TryGetNode(int id)
    {
      lock (myIds)
        return myNodes.TryGetValue(id, out var node) ? node : null;
    }

    /// <summary>Forgets the nodes that left the tree, and gives their ids.</summary>
    public List<int> RemoveDisposed()
    {
      lock (myIds)
      {
        var removed = new List<int>();
        foreach (var (node, id) in new Dictionary<IUnitTestTreeNode, int>(myIds))
        {
          if (!node.IsDisposed) continue;
          myIds.Remove(node);
          myNodes.Remove(id);
          removed.Add(id);
        }
        return removed;
      }
    }
  }
}
