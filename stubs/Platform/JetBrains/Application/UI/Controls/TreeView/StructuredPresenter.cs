// Stand-in for the vendor platform's StructuredPresenter: fills in an item of a tree (its text and
// images) for the value of a node.
using JetBrains.Application.UI.Controls.TreeView;

namespace JetBrains.Application.UI.Controls.TreeView
{
  public abstract class StructuredPresenter<TNode, TItem>
  {
    public abstract void UpdateItem(object value, TNode node, TItem item, PresentationState state);
  }
}
