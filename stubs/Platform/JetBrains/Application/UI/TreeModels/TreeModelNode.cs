// Stand-in for the vendor platform's TreeModelNode: a node of a tree model, with its parent, children and the data it shows.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.TreeModels.New;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.Application.UI.TreeModels
{
  public abstract class TreeModelNode : ITreeModelNode
  {
    private readonly List<TreeModelNode> myChildren = new List<TreeModelNode>();

    protected TreeModelNode(TreeModelNode parent, object dataValue)
    {
      Parent = parent;
      DataValue = dataValue;
      parent?.myChildren.Add(this);
    }

    public TreeModelNode Parent { get; }
    ITreeModelNode ITreeModelNode.Parent => Parent;
    IUnitTestTreeNode IUnitTestTreeNode.Parent => Parent;
    public object DataValue { get; }
    public IEnumerable<IUnitTestTreeNode> Children => myChildren;
    public bool IsDisposed { get; private set; }

    public abstract UnitTestViewModel ViewModel { get; }
    public abstract IProperty<RichText> RichText { get; }
    public abstract IProperty<IconId> EntityIcon { get; }
    public abstract LazyNodeValue<int> TestsCount { get; }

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
      Parent?.myChildren.Remove(this);
      foreach (var child in myChildren.ToList()) child.Remove();
      IsDisposed = true;
    }

    public IEnumerable<TreeModelNode> Descendants() => myChildren.SelectMany(c => new[] { c }.Concat(c.Descendants()));
  }
}
