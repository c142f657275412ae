// Stand-in for the vendor platform's nodes of a unit-test tree: a node of the tree model, with its parent, children (telling of those added and removed) and the data it shows.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Application.UI.TreeModels.New;
using JetBrains.DataFlow;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.UnitTestSessionTree
{
  public abstract class Node : TreeModelNode, ITreeModelNode, IBindableCollection<TreeModelNode>
  {
    private readonly List<Node> myChildren = new List<Node>();

    protected Node(TreeModelNode parent, object dataValue)
    {
      Parent = (Node)parent;
      DataValue = dataValue;
      Parent?.myChildren.Add(this);
      Parent?.CollectionChanged?.Invoke(Parent, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, this, Parent.myChildren.Count - 1));
    }

    public Node Parent { get; }
    TreeModelNode TreeModelNode.Parent => Parent;
    ITreeModelNode ITreeModelNode.Parent => Parent;
    IUnitTestTreeNode IUnitTestTreeNode.Parent => Parent;
    public object DataValue { get; set; }
    public object PresentationObject => DataValue;
    public Application.UI.TreeModels.TreeModel Model => null;
    public TreeModelNodeModifiers Modifiers { get; set; }
    public IEnumerable<IUnitTestTreeNode> Children => myChildren;
    IEnumerable<ITreeModelNode> ITreeModelNode.Children => myChildren;
    IBindableView<TreeModelNode> TreeModelNode.Children => this;
    IBindableCollection<TreeModelNode> TreeModelNode.ChildrenUnsorted => this;
    public bool HasChildren => myChildren.Count > 0;
    public bool IsDisposed { get; private set; }

    public abstract UnitTestViewModel ViewModel { get; }
    public abstract IProperty<RichText> RichText { get; }
    public abstract IProperty<IconId> EntityIcon { get; }
    public abstract LazyNodeValue<int> TestsCount { get; }

    public int GetItemCount() => myChildren.Count;
    public int GetItemCount<T>() => myChildren.Count(child => child.DataValue is T);

    public bool IsDataValueOfType<T>(out T value)
    {
      if (DataValue is T typed)
      {
        value = typed;
        return true;
      }
      value = default;
      return false;
    }

    public void Remove()
    {
      var index = Parent?.myChildren.IndexOf(this) ?? -1;
      if (index >= 0)
      {
        Parent.myChildren.RemoveAt(index);
        Parent.CollectionChanged?.Invoke(Parent, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, this, index));
      }
      foreach (var child in myChildren.ToList()) child.Remove();
      IsDisposed = true;
    }

    public IEnumerable<Node> Descendants() => myChildren.SelectMany(c => new[] { c }.Concat(c.Descendants()));

    int IBindableView<TreeModelNode>.Count => myChildren.Count;
    bool IBindableView<TreeModelNode>.Contains(TreeModelNode item) => myChildren.Contains(item);
    int IBindableView<TreeModelNode>.IndexOf(TreeModelNode item) => myChildren.IndexOf(item as Node);
    TreeModelNode IBindableView<TreeModelNode>.this[int index] => myChildren[index];
    IEnumerator<TreeModelNode> IEnumerable<TreeModelNode>.GetEnumerator() => myChildren.Cast<TreeModelNode>().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => myChildren.GetEnumerator();
    public event NotifyCollectionChangedEventHandler CollectionChanged;
    public void Evaluate() { }
  }
}
