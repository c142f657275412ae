// Stand-in for the vendor platform's TreeModelNode: a node of a tree model, with the data it shows.
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Util;

namespace JetBrains.Application.UI.TreeModels
{
  public interface TreeModelNode : IPresentableStructureElement
  {
    object DataValue { get; set; }
    TreeModel Model { get; }
    TreeModelNode Parent { get; }
    IBindableView<TreeModelNode> Children { get; }
    IBindableCollection<TreeModelNode> ChildrenUnsorted { get; }
    bool HasChildren { get; }
    TreeModelNodeModifiers Modifiers { get; set; }
    int GetItemCount();
    int GetItemCount<T>();
  }
}
