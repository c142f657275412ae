/*
 * A tree node that only carries a data value. It has no parent and reports zero items. Its model,
 * children, child check, modifiers and typed item count all throw NotSupportedException, so
 * callers may use only DataValue, PresentationObject, Parent and the untyped GetItemCount.
 */
using System;
using System.ComponentModel;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Usages
{
  public class FakeTreeModelNode : TreeModelNode, IPresentableStructureElement, INotifyPropertyChanged
  {
    private object myDataValue;

    public FakeTreeModelNode(object dataValue)
    {
      myDataValue = dataValue;
    }

    /// <summary>
    /// Both properties read the same field, so setting DataValue also changes PresentationObject.
    /// </summary>
    public object PresentationObject => myDataValue;
    public object DataValue
    {
      get { return myDataValue; }
      set { myDataValue = value; }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public TreeModel Model => throw new NotSupportedException();
    public TreeModelNode Parent => null;
    public IBindableView<TreeModelNode> Children => throw new NotSupportedException();
    public IBindableCollection<TreeModelNode> ChildrenUnsorted => throw new NotSupportedException();
    public bool HasChildren => throw new NotSupportedException();
    public TreeModelNodeModifiers Modifiers
    {
      get => throw new NotSupportedException();
      set => throw new NotSupportedException();
    }

    public int GetItemCount()
    {
      // Returns 0 whatever the value is, unlike the generic overload, which throws.
      return 0;
    }

    public int GetItemCount<T>()
    {
      throw new NotSupportedException();
    }
  }
}
