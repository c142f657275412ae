// Stand-in for the vendor platform's TreeModelNodeBase: a node of a tree model that stands alone, with
// its data value and no children of its own.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.BindableLinq.Interfaces;

namespace JetBrains.Application.UI.TreeModels
{
  public class TreeModelNodeBase : TreeModelNode
  {
    public TreeModelNodeBase(TreeModel model, TreeModelNode parent, object dataValue)
    {
      Model = model;
      Parent = parent;
      DataValue = dataValue;
    }

    public object PresentationObject => DataValue;
    public object DataValue { get; set; }
    public TreeModel Model { get; }
    public TreeModelNode Parent { get; }
    public TreeModelNodeModifiers Modifiers { get; set; }
    public IBindableView<TreeModelNode> Children => ChildrenUnsorted;
    public IBindableCollection<TreeModelNode> ChildrenUnsorted { get; } = new NoNodes();
    public bool HasChildren => false;
    public int GetItemCount() => 0;
    public int GetItemCount<T>() => 0;

    private sealed class NoNodes : IBindableCollection<TreeModelNode>
    {
      public int Count => 0;
      public bool Contains(TreeModelNode item) => false;
      public int IndexOf(TreeModelNode item) => -1;
      public TreeModelNode this[int index] => throw new System.ArgumentOutOfRangeException(nameof(index));
      public IEnumerator<TreeModelNode> GetEnumerator() => Enumerable.Empty<TreeModelNode>().GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
      public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged { add { } remove { } }
      public void Evaluate() { }
    }
  }
}
