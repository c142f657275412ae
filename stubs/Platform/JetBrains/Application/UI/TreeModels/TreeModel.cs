// Stand-in for the vendor platform's TreeModel: a tree of nodes over data values, whose roots and
// children its structure gives. A node's children are built when first asked for; Update builds
// the roots and the built children again, keeping the nodes of equal data values.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.BindableLinq.Interfaces;

namespace JetBrains.Application.UI.TreeModels
{
  public abstract class TreeModel
  {
    private readonly NodeList myRoots = new NodeList();

    public IBindableView<TreeModelNode> Roots => myRoots;

    protected abstract IEnumerable<object> GetRootValues();
    protected abstract IEnumerable<object> GetChildValues(object value);

    public void Update()
    {
      lock (myRoots) Refresh(myRoots, null, GetRootValues());
    }

    /// <summary>Whether the children of the node were built.</summary>
    public bool HasAnyCachedChildren(TreeModelNode node) => node is Node { ChildrenBuilt: true };

    private void Refresh(NodeList nodes, Node parent, IEnumerable<object> values)
    {
      var old = nodes.Items.ToList();
      nodes.Items.Clear();
      foreach (var value in values)
      {
        var node = old.FirstOrDefault(n => Equals(n.DataValue, value)) ?? new Node(this, parent, value);
        nodes.Items.Add(node);
        if (node.ChildrenBuilt) Refresh(node.ChildList, node, GetChildValues(node.DataValue));
      }
      nodes.Reset();
    }

    private sealed class NodeList : IBindableCollection<TreeModelNode>
    {
      public readonly List<Node> Items = new List<Node>();
      public int Count => Items.Count;
      public bool Contains(TreeModelNode item) => Items.Contains(item);
      public int IndexOf(TreeModelNode item) => Items.IndexOf(item as Node);
      public TreeModelNode this[int index] => Items[index];
      public IEnumerator<TreeModelNode> GetEnumerator() => Items.Cast<TreeModelNode>().ToList().GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
      public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;
      public void Evaluate() { }
      public void Reset() => CollectionChanged?.Invoke(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
    }

    private sealed class Node : TreeModelNode
    {
      private readonly TreeModel myModel;
      public readonly NodeList ChildList = new NodeList();
      public bool ChildrenBuilt;

      public Node(TreeModel model, TreeModelNode parent, object value)
      {
        myModel = model;
        Parent = parent;
        DataValue = value;
      }

      public object PresentationObject => DataValue;
      public object DataValue { get; set; }
      public TreeModel Model => myModel;
      public TreeModelNode Parent { get; }
      public TreeModelNodeModifiers Modifiers { get; set; }

      public IBindableView<TreeModelNode> Children
      {
        get
        {
          lock (myModel.myRoots)
            if (!ChildrenBuilt)
            {
              ChildrenBuilt = true;
              myModel.Refresh(ChildList, this, myModel.GetChildValues(DataValue));
            }
          return ChildList;
        }
      }

      public IBindableCollection<TreeModelNode> ChildrenUnsorted => (IBindableCollection<TreeModelNode>)Children;
      public bool HasChildren => ChildrenBuilt ? ChildList.Count > 0 : myModel.GetChildValues(DataValue).Any();
      public int GetItemCount() => Children.Count;
      public int GetItemCount<T>() => Children.Count(child => child.DataValue is T);
    }
  }
}
